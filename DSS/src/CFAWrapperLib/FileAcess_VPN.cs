/*
 * Access-mode bits that OpenFile casts to uint and passes unchanged as the native desiredAccess
 * argument.
 */
namespace DSS.CFAWrapperLib
{
    internal enum FileAcess_VPN : uint 
    {
        Read = 0x80000000
        , Write = 0x40000000
    }
}
