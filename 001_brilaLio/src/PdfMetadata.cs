/*
 * Holds PDF document properties in one dictionary keyed by property name. Data hands out that
 * dictionary directly, and GetStreamedMetadata writes it out as an XMP packet, so both views carry
 * the same values.
 */
using System;
using System.Collections;
using System.util;
using System.IO;

using iTextSharp.text.xml.xmp;

namespace brilaLio
{
    class PdfMetadata
    {
        #region properties
        /// <summary>
        /// Shared store behind every property, Data and the XMP output.
        /// </summary>
        private NullValueDictionary<string, string> info = new NullValueDictionary<string, string>();

        public String Author
        {
            get
            {
                return info["Author"];
            }
            set
            {
                // The value is stored through Add under the property's own name, as the other five
                // setters do with theirs.
                info.Add("Author", value);
            }
        }

        public String Title
        {
            get
            {
                return info["Title"];
            }
            set
            {
                info.Add("Title", value);
            }
        }

        public String Subject
        {
            get
            {
                return info["Subject"];
            }
            set
            {
                info.Add("Subject", value);
            }
        }

        public String Keywords
        {
            get
            {
                return info["Keywords"];
            }
            set
            {
                info.Add("Keywords", value);
            }
        }

        public String Creator
        {
            get
            {
                return info["Creator"];
            }
            set
            {
                info.Add("Creator", value);
            }
        }

        public String Producer
        {
            get
            {
                return info["Producer"];
            }
            set
            {
                info.Add("Producer", value);
            }
        }

        /// <summary>
        /// Returns the live dictionary rather than a copy, so anything changed through it also
        /// shows up in the properties and in the XMP.
        /// </summary>
        public INullValueDictionary<string, string> Data
        {
            get
            {
                return info;
            }
        }
        #endregion

        /// <summary>
        /// Writes the dictionary as XMP into a memory stream; ToArray is read after Close so that
        /// the finished packet is in the returned bytes.
        /// </summary>
        public Byte[] GetStreamedMetadata()
        {
            MemoryStream stream = new MemoryStream();
            XmpWriter xmp = new XmpWriter(stream, info);
            xmp.Close();

            return stream.ToArray();
        }
    }
}
