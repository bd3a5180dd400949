namespace SOLLATRA.Mail
{
    /// <summary>
    /// アドレス帳ダイアログの種別
    /// </summary>
    public enum AddressDialogMode
    {
        /// <summary>
        /// メールアドレスを取得(メール宛先で出したいとき)
        /// </summary>
        Mail = 0,

        /// <summary>
        /// 一つだけ取得
        /// </summary>
        SingleName = 1,
    }

    /// <summary>
    /// 宛先メール取得System.UI.AddressDialog
    /// </summary>
    public interface IOutlookAddressDialog
    {
        #region プロパティ

        /// <summary>
        /// 宛先リストを取得。
        /// </summary>
        IOutlookRecipients Recipients
        {
            // What this returns after Display depends on the implementation, which is not shown.
            get;
        }

        #endregion プロパティ

        #region public メソッド

        /// <summary>
        /// 連絡先ダイアログを表示して宛先を取得します。
        /// </summary>
        /// <param name="caption">キャプション</param>
        /// <param name="mode">ダイアログの種別</param>
        void Display(string caption, AddressDialogMode mode);

        #endregion public メソッド
    }
}
