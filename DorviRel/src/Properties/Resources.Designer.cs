namespace DorviRel.Properties
{
    /// <summary>
    /// ローカライズされた文字列やイメージなどを検索するための、厳密に型指定されたリソース クラス
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        /// このクラスで使用されるキャッシュされた ResourceManager インスタンス
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("DorviRel.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// リソース検索時に使用するカルチャ
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static global::System.Drawing.Bitmap Ani_01 => GetBitmap("Ani_01");

        internal static global::System.Drawing.Bitmap Ani_02 => GetBitmap("Ani_02");

        internal static global::System.Drawing.Bitmap Ani_03 => GetBitmap("Ani_03");

        internal static global::System.Drawing.Bitmap Ani_04 => GetBitmap("Ani_04");

        internal static global::System.Drawing.Bitmap Ani_05 => GetBitmap("Ani_05");

        internal static global::System.Drawing.Bitmap Ani_06 => GetBitmap("Ani_06");

        internal static global::System.Drawing.Bitmap Ani_07 => GetBitmap("Ani_07");

        internal static global::System.Drawing.Bitmap Ani_08 => GetBitmap("Ani_08");

        internal static global::System.Drawing.Bitmap Ani_09 => GetBitmap("Ani_09");

        internal static global::System.Drawing.Bitmap Ani_10 => GetBitmap("Ani_10");

        internal static global::System.Drawing.Bitmap Ani_11 => GetBitmap("Ani_11");

        internal static global::System.Drawing.Bitmap Ani_12 => GetBitmap("Ani_12");

        internal static global::System.Drawing.Bitmap Ani_13 => GetBitmap("Ani_13");

        internal static global::System.Drawing.Bitmap Ani_14 => GetBitmap("Ani_14");

        internal static global::System.Drawing.Bitmap Ani_15 => GetBitmap("Ani_15");

        internal static global::System.Drawing.Bitmap Ani_16 => GetBitmap("Ani_16");

        internal static global::System.Drawing.Bitmap imageClose => GetBitmap("imageClose");

        internal static global::System.Drawing.Bitmap imageGrip => GetBitmap("imageGrip");

        internal static global::System.Drawing.Bitmap ODMSCDAp => GetBitmap("ODMSCDAp");

        internal static global::System.Drawing.Bitmap Upload_Error => GetBitmap("Upload_Error");

        private static global::System.Drawing.Bitmap GetBitmap(string name)
        {
            return (global::System.Drawing.Bitmap)ResourceManager.GetObject(name, resourceCulture);
        }
    }
}
