/*
 * Holds a mail address with an optional display name, and collects such entries in a typed list
 * built on CollectionBase. Both Add overloads of the list append through the base List and return
 * the zero-based position of the new entry. The string overload wraps the address in a new
 * AddressData whose Name stays null.
 */
namespace DSS.TransferOperationLib
{
    /// <summary>
    /// アドレスデータクラス
    /// </summary>
    public class AddressData
    {
        /// <summary>アドレス名</summary>
        private string dispName;
        /// <summary>アドレス</summary>
        private string eMailAddress;

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AddressData()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="mailAddress">アドレス</param>
        public AddressData(string mailAddress)
        {
            // Only the address is set here; Name stays null until it is assigned through the
            // property.
            this.eMailAddress = mailAddress;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="mailAddress">アドレス</param>
        /// <param name="displayName">アドレス名</param>
        public AddressData(string mailAddress, string displayName)
        {
            this.eMailAddress = mailAddress;
            this.dispName = displayName;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// アドレス名
        /// </summary>
        public string Name
        {
            get
            {
                return this.dispName;
            }
            set
            {
                this.dispName = value;
            }
        }

        /// <summary>
        /// アドレス
        /// </summary>
        public string Address
        {
            get
            {
                return this.eMailAddress;
            }
            set
            {
                this.eMailAddress = value;
            }
        }
        #endregion
    }

    /// <summary>
    /// アドレスデータのリストクラス
    /// </summary>
    public class AddressList : System.Collections.CollectionBase
    {
        /// <summary>
        /// Add処理
        /// </summary>
        /// <param name="addressData">アドレスデータクラスのインスタンス</param>
        /// <returns>0スタートのアドレスの通し番号</returns>
        public int Add(AddressData addressData)
        {
            // List.Add returns the index the item landed at, so the first entry added gives 0 and
            // the second gives 1.
            return List.Add(addressData);
        }

        /// <summary>
        /// Add処理
        /// </summary>
        /// <param name="mailaddrsstr">アドレス</param>
        /// <returns>0スタートのアドレスの通し番号</returns>
        public int Add(string mailaddrsstr)
        {
            AddressData addressData = new AddressData(mailaddrsstr);
            return List.Add(addressData);
        }

        /// <summary>
        /// List（配列）アクセッサ
        /// </summary>
        public AddressData this[int index]
        {
            // The cast expects each stored item to be an AddressData, which both Add overloads
            // ensure for items added through them; an out-of-range index throws from the base
            // list.
            get { return (AddressData)List[index]; }
            set { List[index] = value; }
        }
    }
}
