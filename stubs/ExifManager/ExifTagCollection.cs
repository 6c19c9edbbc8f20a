// Stand-in for ExifManager.ExifTagCollection / ExifTag / ExifTagID (an EXIF reader library that is
// not served): reads the EXIF tags of an image file through System.Drawing property items.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace ExifManager
{
    /// <summary>Standard EXIF tag numbers used by callers.</summary>
    public enum ExifTagID : ushort
    {
        DateTime = 306
    }

    /// <summary>One EXIF tag: its number and its value as text.</summary>
    public class ExifTag
    {
        public ExifTag(int id, string value)
        {
            Id = id;
            Value = value;
        }

        public int Id { get; private set; }

        public string Value { get; private set; }

        public override string ToString()
        {
            return Value;
        }
    }

    /// <summary>The EXIF tags of one image file, looked up by tag number (null when absent).</summary>
    public class ExifTagCollection : IEnumerable<ExifTag>
    {
        private readonly Dictionary<int, ExifTag> _tags = new Dictionary<int, ExifTag>();

        public ExifTagCollection(string fileName)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (Image image = Image.FromStream(stream, false, false))
            {
                foreach (PropertyItem item in image.PropertyItems)
                {
                    _tags[item.Id] = new ExifTag(item.Id, Format(item));
                }
            }
        }

        public ExifTag this[int id]
        {
            get
            {
                ExifTag tag;
                return _tags.TryGetValue(id, out tag) ? tag : null;
            }
        }

        public ExifTag this[ushort id]
        {
            get { return this[(int)id]; }
        }

        public IEnumerator<ExifTag> GetEnumerator()
        {
            return _tags.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        // EXIF types: 1 byte, 2 ASCII, 3 short, 4 long, 5 rational, 7 undefined, 9 slong, 10 srational.
        private static string Format(PropertyItem item)
        {
            byte[] v = item.Value ?? new byte[0];
            List<string> parts = new List<string>();
            switch (item.Type)
            {
                case 2:
                    return Encoding.ASCII.GetString(v).TrimEnd('\0', ' ');
                case 3:
                    for (int i = 0; i + 1 < v.Length; i += 2) parts.Add(BitConverter.ToUInt16(v, i).ToString());
                    break;
                case 4:
                    for (int i = 0; i + 3 < v.Length; i += 4) parts.Add(BitConverter.ToUInt32(v, i).ToString());
                    break;
                case 9:
                    for (int i = 0; i + 3 < v.Length; i += 4) parts.Add(BitConverter.ToInt32(v, i).ToString());
                    break;
                case 5:
                    for (int i = 0; i + 7 < v.Length; i += 8) parts.Add(BitConverter.ToUInt32(v, i) + "/" + BitConverter.ToUInt32(v, i + 4));
                    break;
                case 10:
                    for (int i = 0; i + 7 < v.Length; i += 8) parts.Add(BitConverter.ToInt32(v, i) + "/" + BitConverter.ToInt32(v, i + 4));
                    break;
                default:
                    foreach (byte b in v) parts.Add(b.ToString());
                    break;
            }
            return string.Join(" ", parts);
        }
    }
}
