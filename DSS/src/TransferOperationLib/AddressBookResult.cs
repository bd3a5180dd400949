/*
 * Result codes of fetching an address book: zero is success, the rest name what failed.
 */
namespace DSS.TransferOperationLib
{
    /// <summary>
    /// アドレス帳取得結果
    /// </summary>
    public enum AddressBookResult
    {
        Success = 0,
        Error,
        E_Invalid,
        E_Invalid_OptionManager_EmailProfileList,
        E_Invalid_EmptyEmailProfile,
        E_Invalid_EmptyDefaultEmailProfile,
        E_Invalid_Mail_Connect,
        E_Invalid_Mail_AddrList,
    }
}
