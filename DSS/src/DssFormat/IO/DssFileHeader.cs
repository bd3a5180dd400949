using System;
using System.IO;
using System.Text;

namespace DSS.DssFormat.IO
{
    /// <summary>
    /// The header block at the start of a DSS or DS2 file, at one fixed layout. The audio data
    /// follows at <see cref="Size"/>. Offsets (bytes):
    /// 0 version (2 = DSS, 3 = DS2), 1 magic "dss"/"ds2", 4 licence id, 6 object word,
    /// 8 process word, 10 status word, 12 author id (16), 28 job number, 32 typist id (16),
    /// 48 recording start (ticks), 56 recording end (ticks), 64 length (ms), 68 priority level,
    /// 69 priority status, 70 attribute flag, 71 encryption status, 72 channels,
    /// 73 speech recognition booking, 74 playback position (ms), 78 work type id (16),
    /// 94 encryption level, 96 salt (16), 112 IV (16), 128 password check (32), 160 notes (96),
    /// 256 option items (16 x id 16 + name 16), 768 index mark count and 32 marks,
    /// 900 verbal comment count and 15 comments (start, end).
    /// Numbers are little endian; texts are UTF-8, padded with zeros.
    /// </summary>
    public class DssFileHeader
    {
        /// <summary>Size of the header block; the audio data starts here.</summary>
        public const int Size = 1024;

        /// <summary>Length of an id field (author, typist, work type, option item).</summary>
        public const int IdLength = 16;

        /// <summary>Number of option items a header holds.</summary>
        public const int OptionItemCount = 16;

        private const int NotesLength = 96;
        private const int MaxIndexMarks = 32;
        private const int MaxVerbalComments = 15;

        public DssFileFormat FileFormat = DssFileFormat.DSS;
        public DssLicenseID LicenseID;
        public DssObjectWord ObjectWord;
        public DssProcessWord ProcessWord;
        public DssStatusWord StatusWord;
        public string AuthorID = string.Empty;
        public int JobNumber;
        public string TypistID = string.Empty;
        public DateTime RecStartDateTime;
        public DateTime RecEndDateTime;
        public int RecTimeLength;
        public int PriorityLevel;
        public DssPriorityStatus PriorityStatus;
        public DssAttributeFlag AttributeFlag;
        public DssEncryptStatus EncryptionStatus;
        public int Channels = 1;
        public SpeechRecognitionResvMode AutoVoiceRecognition;
        public int PlaybackPosition;
        public string WorkTypeID = string.Empty;
        public int EncryptionLevel;
        public byte[] Salt = new byte[16];
        public byte[] IV = new byte[16];
        public byte[] PasswordCheck = new byte[32];
        public string Notes = string.Empty;
        public DssOptionItem[] OptionItems = new DssOptionItem[OptionItemCount];
        public int[] IndexMarks = new int[0];
        public DssVerbalComment[] VerbalComments = new DssVerbalComment[0];

        /// <summary>Reads the header of a file; null when the file holds no DSS or DS2 header.</summary>
        public static DssFileHeader Read(string path)
        {
            byte[] block = new byte[Size];
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                if (ReadFully(stream, block) < Size)
                {
                    return null;
                }
            }
            return FromBytes(block);
        }

        /// <summary>Parses a header block; null when it is not a DSS or DS2 header.</summary>
        public static DssFileHeader FromBytes(byte[] block)
        {
            string magic = Encoding.ASCII.GetString(block, 1, 3);
            DssFileHeader header = new DssFileHeader();
            if (block[0] == 2 && magic == "dss")
            {
                header.FileFormat = DssFileFormat.DSS;
            }
            else if (block[0] == 3 && magic == "ds2")
            {
                header.FileFormat = DssFileFormat.DS2;
            }
            else
            {
                return null;
            }

            header.LicenseID = (DssLicenseID)BitConverter.ToUInt16(block, 4);
            header.ObjectWord = (DssObjectWord)BitConverter.ToUInt16(block, 6);
            header.ProcessWord = (DssProcessWord)BitConverter.ToUInt16(block, 8);
            header.StatusWord = (DssStatusWord)BitConverter.ToUInt16(block, 10);
            header.AuthorID = GetText(block, 12, IdLength);
            header.JobNumber = BitConverter.ToInt32(block, 28);
            header.TypistID = GetText(block, 32, IdLength);
            header.RecStartDateTime = new DateTime(BitConverter.ToInt64(block, 48));
            header.RecEndDateTime = new DateTime(BitConverter.ToInt64(block, 56));
            header.RecTimeLength = BitConverter.ToInt32(block, 64);
            header.PriorityLevel = block[68];
            header.PriorityStatus = (DssPriorityStatus)block[69];
            header.AttributeFlag = (DssAttributeFlag)block[70];
            header.EncryptionStatus = (DssEncryptStatus)block[71];
            header.Channels = block[72];
            header.AutoVoiceRecognition = (SpeechRecognitionResvMode)block[73];
            header.PlaybackPosition = BitConverter.ToInt32(block, 74);
            header.WorkTypeID = GetText(block, 78, IdLength);
            header.EncryptionLevel = block[94];
            Buffer.BlockCopy(block, 96, header.Salt, 0, 16);
            Buffer.BlockCopy(block, 112, header.IV, 0, 16);
            Buffer.BlockCopy(block, 128, header.PasswordCheck, 0, 32);
            header.Notes = GetText(block, 160, NotesLength);
            for (int i = 0; i < OptionItemCount; i++)
            {
                header.OptionItems[i].Id = GetText(block, 256 + i * IdLength * 2, IdLength);
                header.OptionItems[i].Name = GetText(block, 256 + i * IdLength * 2 + IdLength, IdLength);
            }
            int marks = Math.Min((int)BitConverter.ToUInt16(block, 768), MaxIndexMarks);
            header.IndexMarks = new int[marks];
            for (int i = 0; i < marks; i++)
            {
                header.IndexMarks[i] = BitConverter.ToInt32(block, 770 + i * 4);
            }
            int comments = Math.Min((int)BitConverter.ToUInt16(block, 900), MaxVerbalComments);
            header.VerbalComments = new DssVerbalComment[comments];
            for (int i = 0; i < comments; i++)
            {
                header.VerbalComments[i].StartPosition = BitConverter.ToInt32(block, 902 + i * 8);
                header.VerbalComments[i].EndPosition = BitConverter.ToInt32(block, 906 + i * 8);
            }
            return header;
        }

        /// <summary>Writes this header over the first <see cref="Size"/> bytes of a file.</summary>
        public void Write(string path)
        {
            byte[] block = ToBytes();
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                if (stream.Length < Size)
                {
                    stream.SetLength(Size);
                }
                stream.Position = 0;
                stream.Write(block, 0, block.Length);
            }
        }

        /// <summary>Lays this header out in a block of <see cref="Size"/> bytes.</summary>
        public byte[] ToBytes()
        {
            byte[] block = new byte[Size];
            bool ds2 = FileFormat == DssFileFormat.DS2;
            block[0] = (byte)(ds2 ? 3 : 2);
            Encoding.ASCII.GetBytes(ds2 ? "ds2" : "dss", 0, 3, block, 1);
            PutBytes(block, 4, BitConverter.GetBytes((ushort)LicenseID));
            PutBytes(block, 6, BitConverter.GetBytes((ushort)ObjectWord));
            PutBytes(block, 8, BitConverter.GetBytes((ushort)ProcessWord));
            PutBytes(block, 10, BitConverter.GetBytes((ushort)StatusWord));
            PutText(block, 12, IdLength, AuthorID);
            PutBytes(block, 28, BitConverter.GetBytes(JobNumber));
            PutText(block, 32, IdLength, TypistID);
            PutBytes(block, 48, BitConverter.GetBytes(RecStartDateTime.Ticks));
            PutBytes(block, 56, BitConverter.GetBytes(RecEndDateTime.Ticks));
            PutBytes(block, 64, BitConverter.GetBytes(RecTimeLength));
            block[68] = (byte)PriorityLevel;
            block[69] = (byte)PriorityStatus;
            block[70] = (byte)AttributeFlag;
            block[71] = (byte)EncryptionStatus;
            block[72] = (byte)Channels;
            block[73] = (byte)AutoVoiceRecognition;
            PutBytes(block, 74, BitConverter.GetBytes(PlaybackPosition));
            PutText(block, 78, IdLength, WorkTypeID);
            block[94] = (byte)EncryptionLevel;
            PutBytes(block, 96, Salt);
            PutBytes(block, 112, IV);
            PutBytes(block, 128, PasswordCheck);
            PutText(block, 160, NotesLength, Notes);
            for (int i = 0; i < OptionItemCount && OptionItems != null && i < OptionItems.Length; i++)
            {
                PutText(block, 256 + i * IdLength * 2, IdLength, OptionItems[i].Id);
                PutText(block, 256 + i * IdLength * 2 + IdLength, IdLength, OptionItems[i].Name);
            }
            int marks = IndexMarks == null ? 0 : Math.Min(IndexMarks.Length, MaxIndexMarks);
            PutBytes(block, 768, BitConverter.GetBytes((ushort)marks));
            for (int i = 0; i < marks; i++)
            {
                PutBytes(block, 770 + i * 4, BitConverter.GetBytes(IndexMarks[i]));
            }
            int comments = VerbalComments == null ? 0 : Math.Min(VerbalComments.Length, MaxVerbalComments);
            PutBytes(block, 900, BitConverter.GetBytes((ushort)comments));
            for (int i = 0; i < comments; i++)
            {
                PutBytes(block, 902 + i * 8, BitConverter.GetBytes(VerbalComments[i].StartPosition));
                PutBytes(block, 906 + i * 8, BitConverter.GetBytes(VerbalComments[i].EndPosition));
            }
            return block;
        }

        /// <summary>Reads until the buffer is full or the stream ends; returns the bytes read.</summary>
        internal static int ReadFully(Stream stream, byte[] buffer)
        {
            int total = 0;
            int read;
            while (total < buffer.Length && (read = stream.Read(buffer, total, buffer.Length - total)) > 0)
            {
                total += read;
            }
            return total;
        }

        private static string GetText(byte[] block, int offset, int length)
        {
            int end = offset;
            while (end < offset + length && block[end] != 0)
            {
                end++;
            }
            return Encoding.UTF8.GetString(block, offset, end - offset);
        }

        private static void PutText(byte[] block, int offset, int length, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            // Whole characters only, so a cut never leaves half a UTF-8 sequence.
            int chars = text.Length;
            while (Encoding.UTF8.GetByteCount(text.Substring(0, chars)) > length)
            {
                chars--;
            }
            Encoding.UTF8.GetBytes(text, 0, chars, block, offset);
        }

        private static void PutBytes(byte[] block, int offset, byte[] bytes)
        {
            Buffer.BlockCopy(bytes, 0, block, offset, bytes.Length);
        }
    }
}
