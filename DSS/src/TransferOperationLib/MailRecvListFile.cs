/*
 * Keeps, for each profile number, a record of the last received mail and how many times in a row
 * receiving it failed, and stores that record as an XML file. Each public call builds a fresh
 * MailRecvListFileAccess, reads the whole file and works on the deserialized RecvMailCheckList.
 * SetLastMail then writes the whole list back, so nothing is cached between calls.
 * GetLastMailCount lets a caller see the failure count for a given mail.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using OptionManagement;
using DSS.Mail;

namespace DSS.TransferOperationLib
{
    /// <summary>
    /// プロファイル一つに対する処理
    /// </summary>
    public class MailRecvListFile
    {
        /// <summary>
        /// 最新のメールの情報を保存する
        /// </summary>
        /// <param name="profile">デバイス情報</param>
        /// <param name="isSuccess">受信できたかどうか</param>
        /// <param name="mail">Exchangeメールの場合、メールアカウント毎にMessageIDが重複する可能性があるのでuidを使用する
        ///                    uidはEXCHANGE時のみ指定する</param>
        public void SetLastMail(uint profile, bool isSuccess, RecvMailParams mail)
        {
            // 管理ファイルから情報を読み込む
            MailRecvListFileAccess mrlAccess = new MailRecvListFileAccess();
            // A missing or unreadable file yields an empty list whose array is null, and read
            // writes that empty list back to disk.
            RecvMailCheckList mrlChk = mrlAccess.read();

            // 指定のプロファイルに該当する情報を探す
            if (mrlChk.recvMailCheck != null)
            {
                foreach (RecvMailCheck rmCheck in mrlChk.recvMailCheck)
                {
                    // Only the first entry for the profile is updated; because new entries are
                    // appended only when no match exists, this method keeps at most one entry per
                    // profile.
                    if (rmCheck.IsSameProfile(profile)) {
                        rmCheck.Update(isSuccess, mail);
                        mrlAccess.write(mrlChk);
                        return;
                    }
                }
            }

            // 指定のプロファイルがなかったら要素を増やして保存する
            int length = (mrlChk.recvMailCheck == null) ? 0 : mrlChk.recvMailCheck.Length;
            RecvMailCheck[] newArray = mrlChk.recvMailCheck;
            // Array.Resize allocates a new array when the reference is null, so the first entry
            // also works on an empty file: a length of 0 gives a one-slot array filled at index 0.
            Array.Resize(ref newArray, length + 1);
            // The constructor takes an error flag, hence the negation: a failed receive starts the
            // counter at 1 and a success starts it at 0.
            RecvMailCheck newRmCheck = new RecvMailCheck(profile, !isSuccess, mail);
            newArray[length] = newRmCheck;
            mrlChk.recvMailCheck = newArray;
            mrlAccess.write(mrlChk);
        }

        /// <summary>
        /// 最新のメールの回数を取得
        /// </summary>
        /// <param name="profile">デバイス情報</param>
        /// <param name="mail">Exchangeメールの場合、メールアカウント毎にMessageIDが重複する可能性があるのでuidを使用する</param>
        /// <returns>受信エラー回数</returns>
        public uint GetLastMailCount(uint profile, RecvMailParams mail)
        {
            // 管理ファイルから情報を読み込む
            MailRecvListFileAccess mrlAccess = new MailRecvListFileAccess();
            RecvMailCheckList mrlChk = mrlAccess.read();

            // 指定のプロファイルと受信メールに該当する情報を探す
            if (mrlChk.recvMailCheck != null)
            {
                foreach (RecvMailCheck chkMail in mrlChk.recvMailCheck)
                {
                    // A match needs both the profile and the mail identifier, so a count kept for
                    // another mail of the same profile is not returned; 0 then means no recorded
                    // failure.
                    if (chkMail.IsSameMail(profile, mail))
                    {
                        return chkMail.Counter;
                    }
                }
            }
            
            return 0;
        }
    }

    internal class MailRecvListFileAccess
    {
        /// <summary>ファイル名</summary>
        private string _fileTargetName = OptionManager.GetMinozaProfileBasePath("DORVETRODesktopApp") + "mailrecv.xml";

        /// <summary>
        /// 管理ファイルの読み込み
        /// </summary>
        /// <returns>RecvMailCheckList（管理ファイルの要素）</returns>
        public RecvMailCheckList read()
        {
            RecvMailCheckList readMsgidList = null;
            try
            {
                using (FileStream fs = new FileStream(this._fileTargetName, FileMode.Open))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(RecvMailCheckList));
                    readMsgidList = (RecvMailCheckList)xs.Deserialize(fs);
                }
            }
            catch (Exception)
            {
                readMsgidList = new RecvMailCheckList();
                this.write(readMsgidList);
            }

            return readMsgidList;
        }

        /// <summary>
        /// ファイル書き込み
        /// </summary>
        /// <param name="cls">送受信情報</param>
        public void write(RecvMailCheckList cls)
        {
            try
            {
                XmlSerializer xs = new XmlSerializer(typeof(RecvMailCheckList));

                FileStream fs = new FileStream(this._fileTargetName, FileMode.Create);

                xs.Serialize(fs, cls);

                fs.Close();
            }
            catch (Exception)
            {
            }
        }        
    }
}
