namespace DSS.DSSLogger
{
    using System;
    using System.Reflection;
    public enum ComponentType { COT_DEVICEOPERATION }
    public interface IDssLog
    {
        void Info(MethodBase m, string s); void Info(MethodBase m, string s, params object[] a);
        void Warn(MethodBase m, string s); void Warn(MethodBase m, string s, params object[] a); void Warn(MethodBase m, string s, Exception e);
        void Error(MethodBase m, string s); void Error(MethodBase m, string s, params object[] a); void Error(MethodBase m, string s, Exception e);
        void Debug(string t, string m, string s); void Debug(string t, string m, string s, params object[] a);
    }
    public static class LogManager { public static IDssLog GetFileLogger(ComponentType c) { return null; } }
}
