namespace DSS.TransferOperationLib
{
    /// <summary>
    /// 送受信処理のエラー. Same underlying type as DSS.Mail.EnumDSSMailResult: both are passed
    /// boxed as the error code of a failed status.
    /// </summary>
    public enum EnumDSSTransfer : uint
    {
        ETraExceptionError = 0x80000001,
        ETraFailedXMLCaution,
        ETraOptionmanagerAccessError,
        ETraUserCansel,
    }
}
