using System;

namespace DSS
{
    /// <summary>A user as a work item records them: the machine and the user name.</summary>
    [Serializable]
    public class UserInfo
    {
        public UserInfo()
            : this(string.Empty, string.Empty)
        {
        }

        public UserInfo(string machineName, string userName)
        {
            MachineName = machineName ?? string.Empty;
            UserName = userName ?? string.Empty;
        }

        public string MachineName { get; set; }

        public string UserName { get; set; }
    }
}
