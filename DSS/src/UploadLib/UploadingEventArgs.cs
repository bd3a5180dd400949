/*
 * Carries one flag telling handlers whether an upload is in progress.
 */
using System;

namespace DSS.UploadLib
{
    public class UploadingEventArgs : EventArgs
    {
        public bool IsUploading { get; private set; }

        public UploadingEventArgs(bool isUploading)
        {
            IsUploading = isUploading;
        }
    }
}
