// Stand-in for the structs of OlyAudComLib, the USB recorder SDK (COM): the records that recorder
// settings are read and written in.
namespace OlyAudComLib
{
    public struct OA_AUTHORPROFILE
    {
        public string id;
        public byte priorityLevel;
    }

    public struct OA_DVROPTIONITEM
    {
        public string label;
        public int itemInput;
        public string defaultValue;
        public byte initailValue;
        public ushort startPos;
        public ushort endPos;
    }

    public struct OA_WORKTYPE
    {
        public string id;
        public byte barcodeOption;
        public OA_DVROPTIONITEM[] optionItem;
    }

    public struct OA_FOLDERPROPERTY
    {
        public int enable;
        public oaLock propertyLock;
        public string name;
        public byte assignedWorktype;
        public int autoLock;
        public int encryption;
        public oaEncryptionLevels level;
        public string password;
        public oaFolderVoiceRecognition voiceRecognition;
    }

    public struct OA_MICSETTINGPROFILE
    {
        public byte directivity;
        public byte noiseCancel;
        public int autoGain;
    }

    public struct OA_DOWNLOAD_WIRELESS_COMMUNICATION_SERVICE
    {
        public string hostName;
        public ushort port;
    }

    public struct OA_DOWNLOAD_RENAME_ELEMENT
    {
        public byte ren_authorId;
        public byte ren_completedDate;
        public byte ren_createdDate;
        public byte ren_downloadedDate;
        public byte ren_fileName;
        public byte ren_jobNumber;
        public byte ren_optionItem1;
        public byte ren_optionItem2;
        public byte ren_optionItem3;
        public byte ren_optionItem4;
        public byte ren_optionItem5;
        public byte ren_optionItem6;
        public byte ren_optionItem7;
        public byte ren_optionItem8;
        public byte ren_optionItem9;
        public byte ren_optionItem10;
        public byte ren_priority;
        public byte ren_priorityLevel;
        public byte ren_workTypeId;
    }

    public struct OA_NETWORK_SECURITY_BASIC
    {
        public oaNetworkSecurityType securityType;
        public string securityKey;
    }

    public struct OA_NETWORK_CA_CERTIFICATE
    {
        public string certificateName;
        public string certificateFileName;
    }

    public struct OA_NETWORK_USER_CERTIFICATE
    {
        public string certificateName;
        public string certificateFileName;
        public string certificatePassword;
    }

    public struct OA_NETWORK_SECURITY_ENTERPRISE
    {
        public oaNetworkSecurityType securityType;
        public byte epaMethod;
        public byte phase2Auth;
        public string id;
        public string anonymousId;
        public string password;
        public OA_NETWORK_CA_CERTIFICATE caCertificate;
        public OA_NETWORK_USER_CERTIFICATE userCertificate;
    }

    public struct OA_PROFILE_SERVER_INFORMATION
    {
        public string serverName;
        public ushort port;
        public byte securityType;
    }

    public struct OA_PROFILE_SMTPAUTH_LOGON
    {
        public string userName;
        public string password;
    }

    public struct OA_PROFILE_SMTPAUTH_INCOMING
    {
        public string serverName;
        public ushort port;
        public byte securityType;
        public string userName;
        public string password;
    }
}
