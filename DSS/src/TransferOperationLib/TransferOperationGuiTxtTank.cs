/*
 * Builds the error text shown for a failed send or receive from the state set on the object. The
 * direction and auto/manual flags pick a title resource, shown with the profile name; the boxed
 * error code then picks a message, and a mail library message with its code is appended when
 * present. The nested enums hold that state, and AutoManual_boolAuto is a bool view of the
 * auto/manual flag.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DSS.GUIResourceLib;

namespace DSS.TransferOperationLib
{
    /// <summary>
    /// 送受信エラーの表示情報: what ran (send or receive, mail or FTP, automatic or manual, which
    /// profile) and the error, put into the message the tray shows.
    /// </summary>
    public class TransferOperationGuiTxtTank
    {
        public enum eSendRecv
        {
            send = 0,
            recv = 1,
        }

        public enum eMailFtp
        {
            mail = 0,
            ftp = 1,
        }

        public enum eAutoManual
        {
            auto = 0,
            manual = 1,
        }

        public eSendRecv SendRecv { get; set; }
        public eMailFtp MailFtp { get; set; }
        public eAutoManual AutoManual { get; set; }

        /// <summary>自動実行か</summary>
        public bool AutoManual_boolAuto
        {
            // auto is zero, so a new object reads as automatic until set.
            get { return AutoManual == eAutoManual.auto; }
            set { AutoManual = value ? eAutoManual.auto : eAutoManual.manual; }
        }

        /// <summary>メールプロファイル名</summary>
        public string ProfileName { get; set; }

        /// <summary>エラーが発生したか</summary>
        public bool IsErrorOccured { get; set; }

        /// <summary>エラーコード (EnumDSSTransfer か DSS.Mail.EnumDSSMailResult の値, 0 = なし)</summary>
        public uint r5errorcode { get; set; }

        /// <summary>
        /// エラーメッセージを作成する
        /// </summary>
        /// <param name="r5errorcode">EnumDSSTransfer または DSS.Mail.EnumDSSMailResult</param>
        /// <param name="liberrorcode">メールライブラリのエラーコード</param>
        /// <param name="liberrormessage">メールライブラリのエラーテキスト</param>
        /// <param name="fileNameMaps">管理ファイルを読めなかったファイル (List&lt;TransferErrorData&gt;) または null</param>
        public string GetR5TransferErrorText(object r5errorcode, uint liberrorcode, string liberrormessage, object fileNameMaps)
        {
            // Receive versus send, then auto versus manual, chooses one of four titles; for
            // example recv with manual gives IDS_TRANS_MANURECV.
            int title = SendRecv == eSendRecv.recv
                ? (AutoManual == eAutoManual.auto ? StringResourceIds.IDS_TRANS_AUTORECV : StringResourceIds.IDS_TRANS_MANURECV)
                : (AutoManual == eAutoManual.auto ? StringResourceIds.IDS_TRANS_AUTOSEND : StringResourceIds.IDS_TRANS_MANUSEND);
            StringBuilder text = new StringBuilder();
            // A null ProfileName leaves the parentheses empty.
            text.AppendFormat("{0} ({1})", Glossary.GetString(title), ProfileName).AppendLine();

            if (r5errorcode is EnumDSSTransfer)
            {
                switch ((EnumDSSTransfer)r5errorcode)
                {
                    case EnumDSSTransfer.ETraOptionmanagerAccessError:
                        text.Append(Glossary.GetString(StringResourceIds.IDS_EMAIL_ERROR_PROFILE));
                        break;
                    case EnumDSSTransfer.ETraUserCansel:
                        text.Append(Glossary.GetString(StringResourceIds.IDS_EMAIL_ERROR_USERCANCEL));
                        break;
                    case EnumDSSTransfer.ETraFailedXMLCaution:
                        text.Append(Glossary.GetString(StringResourceIds.IDS_EMAIL_CAUTION_DICTATIONXMLFILE));
                        // For the XML caution, file names follow one per line; a null
                        // fileNameMaps, or one of another type, lists none.
                        foreach (TransferErrorData data in fileNameMaps as List<TransferErrorData> ?? new List<TransferErrorData>())
                        {
                            text.AppendLine().Append(data.Filename);
                        }
                        break;
                    // ETraExceptionError and any value without a case get the unexpected-error
                    // text.
                    default:
                        text.Append(Glossary.GetString(StringResourceIds.IDS_TRANSFER_E_NOT_EXPECT));
                        break;
                }
            }
            else if (r5errorcode is DSS.Mail.EnumDSSMailResult
                && (DSS.Mail.EnumDSSMailResult)r5errorcode == DSS.Mail.EnumDSSMailResult.CONFIG_AUTHENTICATE)
            {
                // Only the mail library's authentication failure gets the login text.
                text.Append(Glossary.GetString(StringResourceIds.IDS_EMAIL_ERROR_LOGIN));
            }
            else
            {
                // Every other mail result, a null code or a code of any other type gets the
                // connect error text.
                text.Append(Glossary.GetString(StringResourceIds.IDS_EMAIL_ERROR_CONNECT));
            }

            // The library line is added only with a non-empty message, so a code without a message
            // is dropped; "timeout" with 10060 appends "timeout (10060)".
            if (!string.IsNullOrEmpty(liberrormessage))
            {
                text.AppendLine().AppendFormat("{0} ({1})", liberrormessage, liberrorcode);
            }
            return text.ToString();
        }
    }
}
