namespace DSS.DssFormat
{
    /// <summary>Format of a dictation file, as its header or contents tell it.</summary>
    public enum DssFileFormat
    {
        Undefined = 0,
        /// <summary>DSS file (header magic "dss").</summary>
        DSS = 1,
        /// <summary>DSS Pro file (header magic "ds2"); it can be encrypted.</summary>
        DS2 = 2,
        /// <summary>The DSS Pro file under the name the upload staging uses.</summary>
        DCT = DS2,
        WAV = 4,
        MP3 = 5,
        New = 6,
        ORGTGFoot = 7,
        /// <summary>The DSS Pro file under the name 010 uses for encryption checks.</summary>
        DSS_XML = DS2,
        DSS_PRO = 8,
    }
}
