/*
 * Reads and changes the header of one dictation file and reports each call's outcome in LastError.
 * The factory opens the file once: a DSS or DS2 header is cached, and otherwise the file is read
 * as plain audio, which then only answers format, channels and length. Getters answer from the
 * cached header or fall back to fixed defaults. Every setter funnels through Update, which reads
 * the header from disk again, refuses changes while the file is locked, writes it back and caches
 * the result, so changes made since by other controls are kept. Fail either throws or returns the
 * error, depending on EnableThrowException.
 */
using System;
using System.IO;
using System.Threading;

using DSS.DssFormat.Exceptions;
using DSS.DssFormat.IO;

namespace DSS.DssFormat
{
    /// <summary>
    /// Reads and writes the header of one dictation file. DSS and DS2 files carry a header at
    /// the fixed layout of <see cref="DssFileHeader"/>; every property set is written to the file
    /// at once, so the next control on the same file reads it back. WAV and MP3 files have no such
    /// header and answer format, channels and length from what they hold.
    /// </summary>
    public class DssHeaderControl : IDisposable
    {
        /// <summary>
        /// Number of DssHeaderInitialize calls not yet matched by DssHeaderFinalize, changed only
        /// through Interlocked so concurrent threads count correctly.
        /// </summary>
        private static int initializeCount;

        private readonly string path;
        private readonly bool readOnly;
        private DssFileHeader header;
        private readonly AudioFileInfo audio;

        /// <summary>When set, a failing call throws <see cref="DssHeaderException"/>.</summary>
        public static bool EnableThrowException { get; set; }

        /// <summary>Starts a use of the header library; pair each call with <see cref="DssHeaderFinalize"/>.</summary>
        public static DssHeaderResult DssHeaderInitialize()
        {
            Interlocked.Increment(ref initializeCount);
            return DssHeaderResult.Success;
        }

        /// <summary>Ends a use of the header library started by <see cref="DssHeaderInitialize"/>.</summary>
        public static void DssHeaderFinalize()
        {
            // A Finalize without a matching Initialize would take the count below zero, so it is
            // pulled back to zero and the next Initialize starts from one again.
            if (Interlocked.Decrement(ref initializeCount) < 0)
            {
                Interlocked.Exchange(ref initializeCount, 0);
            }
        }

        /// <summary>
        /// Opens the header of a file. Returns null when the file cannot be read.
        /// </summary>
        /// <param name="path">The dictation file.</param>
        /// <param name="readOnly">When true, the control refuses every write.</param>
        public static DssHeaderControl GetHeaderControl(string path, bool readOnly = false)
        {
            // File errors while opening are turned into a null result, or into a
            // DssHeaderException carrying FileAccessError; other exception types pass through
            // unchanged.
            try
            {
                return new DssHeaderControl(path, readOnly);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
            {
                if (EnableThrowException)
                {
                    throw new DssHeaderException(DssHeaderResult.FileAccessError, ex.Message);
                }
                return null;
            }
        }

        private DssHeaderControl(string path, bool readOnly)
        {
            this.path = path;
            this.readOnly = readOnly;
            // DssFileHeader.Read gives null for a file without a DSS or DS2 header, and only then
            // is the audio info read, so audio stays null whenever a header exists.
            header = DssFileHeader.Read(path);
            if (header == null)
            {
                audio = AudioFileInfo.Read(path);
            }
        }

        /// <summary>Result of the last call.</summary>
        public DssHeaderResult LastError { get; private set; } = DssHeaderResult.Success;

        /// <summary>Whether the file has a DSS or DS2 header.</summary>
        public bool HasHeader => header != null;

        /// <summary>
        /// Format, channels and length come from the audio info only for files without a header;
        /// the other getters fall back to fixed defaults instead.
        /// </summary>
        public DssFileFormat FileFormat => header != null ? header.FileFormat : audio.FileFormat;

        public DssEncryptStatus EncryptionStatus => header != null ? header.EncryptionStatus : DssEncryptStatus.Invalid;

        public DssQualityDetail QualityDetail => new DssQualityDetail { Channels = header != null ? header.Channels : audio.Channels };

        /// <summary>Recording length in milliseconds.</summary>
        public int RecTimeLength => header != null ? header.RecTimeLength : audio.Length;

        public DssLicenseID LicenseID
        {
            get { return header != null ? header.LicenseID : DssLicenseID.DSS_UNCERTIFIED; }
            // Like every setter here, this does not throw or return on failure unless
            // EnableThrowException is set; the caller has to check LastError afterwards.
            set { Update(h => h.LicenseID = value); }
        }

        public string AuthorID
        {
            get { return header?.AuthorID ?? string.Empty; }
            set { Update(h => h.AuthorID = value ?? string.Empty); }
        }

        public string TypistID
        {
            get { return header?.TypistID ?? string.Empty; }
            set { Update(h => h.TypistID = value ?? string.Empty); }
        }

        public int PriorityLevel
        {
            get { return header != null ? header.PriorityLevel : 0; }
            set { Update(h => h.PriorityLevel = value); }
        }

        public DssPriorityStatus PriorityStatus
        {
            get { return header != null ? header.PriorityStatus : DssPriorityStatus.Normal; }
            set { Update(h => h.PriorityStatus = value); }
        }

        /// <summary>Lock attribute. While it is locked, every other property refuses writes.</summary>
        public DssAttributeFlag AttributeFlag
        {
            get { return header != null ? header.AttributeFlag : DssAttributeFlag.Normal; }
            // isAttribute lets the lock flag be written while the file is locked; without it a
            // locked header could never be unlocked again.
            set { Update(h => h.AttributeFlag = value, true); }
        }

        public DateTime RecStartDateTime
        {
            get { return header != null ? header.RecStartDateTime : DateTime.MinValue; }
            set { Update(h => h.RecStartDateTime = value); }
        }

        public DateTime RecEndDateTime
        {
            get { return header != null ? header.RecEndDateTime : DateTime.MinValue; }
            set { Update(h => h.RecEndDateTime = value); }
        }

        public DssProcessWord ProcessWord
        {
            get { return header != null ? header.ProcessWord : DssProcessWord.None; }
            set { Update(h => h.ProcessWord = value); }
        }

        public DssStatusWord StatusWord
        {
            get { return header != null ? header.StatusWord : DssStatusWord.None; }
            set { Update(h => h.StatusWord = value); }
        }

        public string Notes
        {
            get { return header?.Notes ?? string.Empty; }
            set { Update(h => h.Notes = value ?? string.Empty); }
        }

        /// <summary>Playback position in milliseconds.</summary>
        public int PlaybackPosition
        {
            get { return header != null ? header.PlaybackPosition : 0; }
            set { Update(h => h.PlaybackPosition = value); }
        }

        public string WorkTypeID
        {
            get { return header?.WorkTypeID ?? string.Empty; }
            set { Update(h => h.WorkTypeID = value ?? string.Empty); }
        }

        public DssOptionItem[] OptionItems
        {
            // A copy of the array is handed out, so a caller replacing its elements does not
            // change the cached header without going through Update.
            get { return header != null ? (DssOptionItem[])header.OptionItems.Clone() : new DssOptionItem[DssFileHeader.OptionItemCount]; }
            set { Update(h => h.OptionItems = value ?? new DssOptionItem[DssFileHeader.OptionItemCount]); }
        }

        public SpeechRecognitionResvMode AutoVoiceRecognition
        {
            get { return header != null ? header.AutoVoiceRecognition : SpeechRecognitionResvMode.No; }
            set { Update(h => h.AutoVoiceRecognition = value); }
        }

        public DssHeaderVerbalComments VerbalComments
        {
            // There is no setter: verbal comments are only read here, and they are written back
            // only as part of a header copied by DSSNewHeader.
            get { return new DssHeaderVerbalComments { Items = header != null ? (DssVerbalComment[])header.VerbalComments.Clone() : new DssVerbalComment[0] }; }
        }

        /// <summary>Reads the fixed header fields in one go. Fails when the file has no DSS header.</summary>
        public ResultCode GetHeaderInfo(ref DssHeaderInfo info)
        {
            if (header == null)
            {
                Fail(DssHeaderResult.NotDssFile, "no DSS header: " + path);
                return ResultCode.Failure;
            }
            // The values come from the cached header, not from disk, so changes another control or
            // process wrote after this control's last read or write are not seen.
            info.LicenseID = header.LicenseID;
            info.ObjectWord = header.ObjectWord;
            info.ProcessWord = header.ProcessWord;
            info.StatusWord = header.StatusWord;
            info.AuthorID = header.AuthorID;
            info.JobNumber = header.JobNumber;
            info.TypistID = header.TypistID;
            info.RecStartDateTime = header.RecStartDateTime;
            info.RecEndDateTime = header.RecEndDateTime;
            info.RecTimeLength = header.RecTimeLength;
            info.PriorityLevel = header.PriorityLevel;
            info.AttributeFlag = header.AttributeFlag;
            info.IndexMarks = (int[])header.IndexMarks.Clone();
            LastError = DssHeaderResult.Success;
            return ResultCode.Success;
        }

        /// <summary>Writes the fixed header fields in one go (the lock attribute included).</summary>
        public ResultCode SetHeaderInfo(DssHeaderInfo info)
        {
            // This goes through Update without isAttribute, so on a file that is currently locked
            // the whole set fails with ALLREADY_LOCK, even when info would unlock it.
            Update(h =>
            {
                h.LicenseID = info.LicenseID;
                h.ObjectWord = info.ObjectWord;
                h.ProcessWord = info.ProcessWord;
                h.StatusWord = info.StatusWord;
                h.AuthorID = info.AuthorID ?? string.Empty;
                h.JobNumber = info.JobNumber;
                h.TypistID = info.TypistID ?? string.Empty;
                h.RecStartDateTime = info.RecStartDateTime;
                h.RecEndDateTime = info.RecEndDateTime;
                h.RecTimeLength = info.RecTimeLength;
                h.PriorityLevel = info.PriorityLevel;
                h.AttributeFlag = info.AttributeFlag;
                h.IndexMarks = info.IndexMarks ?? new int[0];
            });
            // LastError is the only result Update leaves behind; with EnableThrowException set, a
            // failure has already thrown before this line.
            return LastError == DssHeaderResult.Success ? ResultCode.Success : ResultCode.Failure;
        }

        /// <summary>
        /// Writes a fresh header to <paramref name="newPath"/> (this file or a copy of it): the
        /// recording data, licence, times, length and index marks stay; the author id is kept in
        /// upper case; priority goes back to level 3, Normal; job data, typist and lock are
        /// cleared.
        /// </summary>
        public DssHeaderResult DSSNewHeader(string newPath)
        {
            if (header == null)
            {
                return Fail(DssHeaderResult.NotDssFile, "no DSS header: " + path);
            }
            if (readOnly)
            {
                return Fail(DssHeaderResult.SaveHeaderFailed, "read-only header control: " + path);
            }
            try
            {
                // The header is taken from disk rather than from the cache, so values written by
                // other controls since this one opened the file are carried into the new header.
                DssFileHeader current = DssFileHeader.Read(path);
                // Salt, IV and password check are kept together with the encryption status, so an
                // encrypted file still opens with its password after getting a fresh header.
                // Fields not set here keep whatever a new DssFileHeader holds.
                DssFileHeader fresh = new DssFileHeader
                {
                    FileFormat = current.FileFormat,
                    LicenseID = current.LicenseID,
                    ObjectWord = current.ObjectWord,
                    AuthorID = (current.AuthorID ?? string.Empty).ToUpperInvariant(),
                    JobNumber = current.JobNumber,
                    RecStartDateTime = current.RecStartDateTime,
                    RecEndDateTime = current.RecEndDateTime,
                    RecTimeLength = current.RecTimeLength,
                    PriorityLevel = 3,
                    PriorityStatus = DssPriorityStatus.Normal,
                    EncryptionStatus = current.EncryptionStatus,
                    EncryptionLevel = current.EncryptionLevel,
                    Salt = current.Salt,
                    IV = current.IV,
                    PasswordCheck = current.PasswordCheck,
                    Channels = current.Channels,
                    IndexMarks = current.IndexMarks,
                    VerbalComments = current.VerbalComments,
                };
                // When writing to another path, the whole file, audio included, is copied first
                // and overwriting is allowed. The fresh header is then written over the copy's
                // header. The paths are compared as full paths, ignoring case.
                if (!string.Equals(Path.GetFullPath(newPath), Path.GetFullPath(path), StringComparison.OrdinalIgnoreCase))
                {
                    File.Copy(path, newPath, true);
                }
                fresh.Write(newPath);
                if (string.Equals(Path.GetFullPath(newPath), Path.GetFullPath(path), StringComparison.OrdinalIgnoreCase))
                {
                    // Only a header written to this control's own file replaces the cache; writing
                    // to a copy leaves this control showing the original.
                    header = fresh;
                }
                LastError = DssHeaderResult.Success;
                return LastError;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                return Fail(DssHeaderResult.SaveHeaderFailed, ex.Message);
            }
        }

        public void Dispose()
        {
            // Once the cached header is dropped, HasHeader is false and every setter fails with
            // NotDssFile.
            header = null;
        }

        /// <summary>Reads the file's header again, applies one change and writes it back.</summary>
        private void Update(Action<DssFileHeader> change, bool isAttribute = false)
        {
            if (header == null)
            {
                Fail(DssHeaderResult.NotDssFile, "no DSS header: " + path);
                return;
            }
            if (readOnly)
            {
                Fail(DssHeaderResult.SaveHeaderFailed, "read-only header control: " + path);
                return;
            }
            try
            {
                // Reading again picks up writes from other controls on the same file. For example,
                // if control A set AuthorID and control B later sets Notes, A's author id
                // survives. The cached header is used only when the read gives nothing.
                DssFileHeader current = DssFileHeader.Read(path) ?? header;
                // The lock is checked on the header as it is on disk, so a lock set by another
                // control since this one opened the file still blocks the change.
                if (!isAttribute && current.AttributeFlag == DssAttributeFlag.Locked)
                {
                    Fail(DssHeaderResult.ALLREADY_LOCK, "header is locked: " + path);
                    return;
                }
                change(current);
                current.Write(path);
                // The header is cached only after a successful write. When the read above gave
                // nothing, current is the cached object itself, so the change has already reached
                // it even if the write then fails.
                header = current;
                LastError = DssHeaderResult.Success;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Fail(DssHeaderResult.SaveHeaderFailed, ex.Message);
            }
        }

        private DssHeaderResult Fail(DssHeaderResult result, string message)
        {
            // LastError is set before any throw, so callers that catch DssHeaderException can
            // still read it from the control.
            LastError = result;
            if (EnableThrowException)
            {
                throw new DssHeaderException(result, message);
            }
            return result;
        }
    }
}
