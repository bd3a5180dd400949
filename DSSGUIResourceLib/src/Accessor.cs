using System;
using System.Drawing;
using System.IO;

namespace DSS.GUIResourceLib
{
    /// <summary>
    /// Gets the images of the GUI by name. They are read from the data folder Images\ beside the
    /// program, as &lt;name&gt;.gif or &lt;name&gt;.png.
    /// </summary>
    public static class Accessor
    {
        /// <summary>
        /// Folder beside the program that holds the images.
        /// </summary>
        private const string DataFolderName = "Images";

        private static readonly string[] Extensions = { ".gif", ".png" };

        /// <summary>
        /// Gets an image by name.
        /// </summary>
        /// <param name="name">image name, e.g. "Animation_FileCopy"</param>
        /// <returns>the image, or null when there is none</returns>
        public static Image GetImage(string name)
        {
            foreach (string ext in Extensions)
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, DataFolderName, name + ext);
                if (File.Exists(path))
                {
                    // Image.FromFile keeps the file open for the life of the image, and an animated
                    // GIF needs its stream, so the bytes are read into a stream of its own.
                    return Image.FromStream(new MemoryStream(File.ReadAllBytes(path)));
                }
            }

            return null;
        }
    }
}
