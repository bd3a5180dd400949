/*
 * Offers the file operations of this library through one shared instance that owns a
 * FileOperationProcessor. CreateInstance must be called before Instance returns anything, and
 * Dispose releases the processor and clears the shared slot. Instance methods pass their work to
 * the processor, and the static GetDictationFromPath overloads call static processor methods, so
 * they work without an instance. ChangeCompleted is raised only through NotifyChangeCompleted.
 */
using System;
using System.Collections.Generic;
using DSS.DictationLib;
using OptionManagement;

namespace DSS.FileOperationLib
{
    /// <summary>
    /// ファイル操作の窓口(シングルトン)。処理は FileOperationProcessor が行う。
    /// </summary>
    public class FileOperation : IDisposable
    {
        /// <summary>
        /// The shared instance is read and written only while holding instanceSync, in Instance,
        /// CreateInstance and Dispose.
        /// </summary>
        private static FileOperation instance;
        private static readonly object instanceSync = new object();

        /// <summary>送受信の方法</summary>
        public enum SendReceiveMethod
        {
            /// <summary>電子メール</summary>
            EMail,
        }

        /// <summary>受信したファイルとその受信情報</summary>
        public class ReceivedFiles
        {
            /// <summary>受信したファイルのパス</summary>
            public string receivedFile;
            /// <summary>受信方法</summary>
            public SendReceiveMethod receivedMethod;
            /// <summary>送信者アドレス</summary>
            public string mailFrom;
            /// <summary>CCアドレス</summary>
            public List<string> MailCc;
            /// <summary>宛先アドレス</summary>
            public List<string> MailTo;
            /// <summary>件名</summary>
            public string mailSubject;
            /// <summary>本文</summary>
            public string mailBody;
            /// <summary>暗号化されていたか</summary>
            public bool encrypted;
        }

        /// <summary>ファイルの移動などの変更が完了した</summary>
        public event ChangeCompletedEventHandler ChangeCompleted;

        /// <summary>
        /// Private, so CreateInstance is the only way an instance is built.
        /// </summary>
        private FileOperation(ModuleType moduleType, OptionManager optionManager)
        {
            Processor = new FileOperationProcessor(moduleType, optionManager);
        }

        /// <summary>作成済みのインスタンス(作成前は null)</summary>
        public static FileOperation Instance
        {
            get
            {
                // Returns null before CreateInstance and again after the current instance is
                // disposed.
                lock (instanceSync)
                {
                    return instance;
                }
            }
        }

        /// <summary>
        /// インスタンスを作成する。作成済みならそれを返す。
        /// </summary>
        /// <param name="moduleType">モジュール種別</param>
        /// <param name="optionManager">オプション</param>
        public static FileOperation CreateInstance(ModuleType moduleType, OptionManager optionManager)
        {
            lock (instanceSync)
            {
                // Only the first call builds; later calls ignore their arguments, so a second call
                // with another module type still receives the existing instance.
                if (instance == null)
                {
                    instance = new FileOperation(moduleType, optionManager);
                }
                return instance;
            }
        }

        /// <summary>処理本体</summary>
        internal FileOperationProcessor Processor { get; private set; }

        /// <summary>ディクテーション情報の作成を中断するか</summary>
        public bool IsAbortAddDictationProperty { get; set; }

        /// <summary>ディクテーション情報を作成中か</summary>
        public bool IsAddDictationpropertyProcessing { get; set; }

        /// <summary>清書時間の計測</summary>
        public TranscriptionDuration TranscriptionDurationCounter
        {
            // Reads the processor's counter on each access, so it shows whichever counter the
            // processor holds at that moment.
            get { return Processor.TranscriptionDurationCounter; }
        }

        /// <summary>
        /// 変更の完了を通知する
        /// </summary>
        /// <param name="changedFiles">変更されたファイル</param>
        /// <param name="command">変更を起こしたコマンド</param>
        public void NotifyChangeCompleted(List<ChangedFile> changedFiles, ChangeCompletedEventArgs.CommandType command)
        {
            // Copying the delegate first means a subscriber detaching at this moment cannot cause
            // a null call. With no subscribers, nothing happens.
            ChangeCompletedEventHandler handler = ChangeCompleted;
            if (handler != null)
            {
                handler(this, new ChangeCompletedEventArgs(changedFiles, command));
            }
        }

        /// <summary>
        /// 音声ファイルから音声情報を作成する(再生するファイルなのでライセンスIDで断らない。管理ファイルを出力する)
        /// </summary>
        public static ResultCode GetDictationFromPath(string filePath, out DictationReference dictationReference)
        {
            // Uses DSSLicenseIDCheck.None, so a file is accepted for playback whatever its license
            // ID.
            return FileOperationProcessor.GetDictationFromPath(filePath, out dictationReference, DSSLicenseIDCheck.None);
        }

        /// <summary>
        /// 音声ファイルから音声情報を作成する
        /// </summary>
        public static ResultCode GetDictationFromPath(string filePath, out DictationReference dictationReference, DSSLicenseIDCheck licenseIDCheck, bool outputManageFile)
        {
            return FileOperationProcessor.GetDictationFromPath(filePath, out dictationReference, licenseIDCheck, outputManageFile);
        }

        /// <summary>
        /// 音声ファイルから音声情報を作成する(暗号化パスワードを記録する)
        /// </summary>
        public static ResultCode GetDictationFromPath(string filePath, out DictationReference dictationReference, DSSLicenseIDCheck licenseIDCheck, string password, bool isUpdateBackupDate)
        {
            return FileOperationProcessor.GetDictationFromPath(filePath, out dictationReference, licenseIDCheck, password, isUpdateBackupDate);
        }

        /// <summary>
        /// 清書を開始する
        /// </summary>
        public ResultCode StartTranscription(DictationReference targetDictationRef, ref CommandSpecification commandSpec, ref string docPassword, bool update, bool textCorrection)
        {
            // commandSpec is declared ref, but the processor fills it as an out value, so whatever
            // the caller passes in is replaced. docPassword is passed through as ref and may be
            // changed.
            return Processor.StartTranscription(targetDictationRef, out commandSpec, ref docPassword, update, textCorrection);
        }

        /// <summary>
        /// ディクテーションの編集を開始する
        /// </summary>
        public ResultCode EditDictation(DictationReference targetDictationRef, ref CommandSpecification commandSpec, bool fromEditJobData)
        {
            // The processor takes fromEditJobData before commandSpec, so the argument order
            // differs from this method's signature.
            return Processor.EditDictation(targetDictationRef, fromEditJobData, out commandSpec);
        }

        /// <summary>
        /// 清書を終了する
        /// </summary>
        public ResultCode EndTranscription(DictationReference targetDictationRef, DictationStatus status, string dictationPassword, ref CommandSpecification commandSpec, int currentPosition)
        {
            // As with the other transcription calls, the caller's commandSpec is overwritten with
            // the processor's result.
            return Processor.EndTranscription(targetDictationRef, status, dictationPassword, out commandSpec, currentPosition);
        }

        /// <summary>
        /// 監視中のフォルダを解放し、インスタンスを破棄する
        /// </summary>
        public void Dispose()
        {
            lock (instanceSync)
            {
                // The processor is disposed even for an instance that is no longer current. The
                // shared slot is cleared only if it still holds this object, so disposing an old
                // instance leaves a newer one in place.
                Processor.Dispose();
                if (instance == this)
                {
                    instance = null;
                }
            }
        }
    }
}
