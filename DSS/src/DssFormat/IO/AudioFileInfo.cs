/*
 * Reads a file's first bytes to tell a RIFF/WAVE file from an MP3 file and records its format,
 * channel count and length in milliseconds. Read opens the file once and passes the stream to
 * ReadWave, which walks the RIFF chunks, or to ReadMp3, which skips an ID3v2 tag and parses the
 * first frame header. A file shorter than 12 bytes, or one that matches neither format, stays
 * Undefined with zero channels and zero length.
 */
using System;
using System.IO;
using System.Text;

namespace DSS.DssFormat.IO
{
    /// <summary>
    /// What a file without a DSS header holds: WAV (RIFF/WAVE) or MP3, its channels and its
    /// length in milliseconds. Other files are <see cref="DssFileFormat.Undefined"/>.
    /// </summary>
    public class AudioFileInfo
    {
        /// <summary>
        /// Indexed by the top four bits of the frame header's third byte. An entry of 0 leaves
        /// Length at 0.
        /// </summary>
        private static readonly int[] Mpeg1Layer3Kbps = { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320, 0 };
        private static readonly int[] Mpeg2Layer3Kbps = { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160, 0 };

        public DssFileFormat FileFormat { get; private set; } = DssFileFormat.Undefined;

        public int Channels { get; private set; }

        /// <summary>Length in milliseconds.</summary>
        public int Length { get; private set; }

        /// <summary>Looks at a file's contents.</summary>
        public static AudioFileInfo Read(string path)
        {
            AudioFileInfo info = new AudioFileInfo();
            // FileShare.ReadWrite lets the file be inspected while another process still has it
            // open for writing.
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (BinaryReader reader = new BinaryReader(stream))
            {
                byte[] head = new byte[12];
                if (DssFileHeader.ReadFully(stream, head) < head.Length)
                {
                    return info;
                }
                if (Encoding.ASCII.GetString(head, 0, 4) == "RIFF" && Encoding.ASCII.GetString(head, 8, 4) == "WAVE")
                {
                    info.ReadWave(stream, reader);
                }
                else
                {
                    // Rewinds because the 12 bytes already read may hold an ID3 tag or the first
                    // frame.
                    stream.Position = 0;
                    info.ReadMp3(stream);
                }
            }
            return info;
        }

        private void ReadWave(FileStream stream, BinaryReader reader)
        {
            FileFormat = DssFileFormat.WAV;
            int byteRate = 0;
            // Stops once fewer than 8 bytes remain for a chunk id and size.
            while (stream.Position + 8 <= stream.Length)
            {
                string id = Encoding.ASCII.GetString(reader.ReadBytes(4));
                long size = reader.ReadUInt32();
                // RIFF chunks are padded to an even size, so a 13-byte chunk advances 14 bytes
                // past its size field.
                long next = stream.Position + size + (size & 1);
                if (id == "fmt ")
                {
                    // Skips the format tag, reads channels, skips the sample rate, then reads the
                    // byte rate.
                    reader.ReadUInt16();
                    Channels = reader.ReadUInt16();
                    reader.ReadUInt32();
                    byteRate = reader.ReadInt32();
                }
                else if (id == "data" && byteRate > 0)
                {
                    // Clamps a truncated data chunk; for example, 48000 bytes at 16000 bytes per
                    // second gives 3000 ms.
                    size = Math.Min(size, stream.Length - stream.Position);
                    Length = (int)(size * 1000 / byteRate);
                }
                stream.Position = next;
            }
        }

        private void ReadMp3(FileStream stream)
        {
            long start = 0;
            byte[] tag = new byte[10];
            if (DssFileHeader.ReadFully(stream, tag) == tag.Length && Encoding.ASCII.GetString(tag, 0, 3) == "ID3")
            {
                // ID3v2 size: four 7-bit bytes.
                start = 10 + ((tag[6] & 0x7F) << 21 | (tag[7] & 0x7F) << 14 | (tag[8] & 0x7F) << 7 | (tag[9] & 0x7F));
            }
            stream.Position = start;
            byte[] frame = new byte[4];
            // Needs the frame sync (0xFF, then the top three bits of the next byte); otherwise the
            // format stays Undefined.
            if (DssFileHeader.ReadFully(stream, frame) < frame.Length || frame[0] != 0xFF || (frame[1] & 0xE0) != 0xE0)
            {
                return;
            }
            // Layer III only (layer bits 01).
            if ((frame[1] & 0x06) != 0x02)
            {
                return;
            }
            bool mpeg1 = (frame[1] & 0x18) == 0x18;
            int kbps = (mpeg1 ? Mpeg1Layer3Kbps : Mpeg2Layer3Kbps)[frame[2] >> 4];
            FileFormat = DssFileFormat.MP3;
            // Channel mode 3 counts as mono and every other mode as 2 channels.
            Channels = (frame[3] >> 6) == 3 ? 1 : 2;
            if (kbps > 0)
            {
                // Constant bit rate assumed: length = audio bytes * 8 / bit rate.
                Length = (int)((stream.Length - start) * 8 / kbps);
            }
        }
    }
}
