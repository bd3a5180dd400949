namespace DSS.DssFormat
{
    /// <summary>Reports the progress of an encryption or decryption, in percent.</summary>
    public delegate void DssProgressFunc(int percent);
}
