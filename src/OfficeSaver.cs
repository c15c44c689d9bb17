/*
 * Stores string values in a PowerPoint presentation's custom document properties, in slide tags,
 * or in files in the public documents folder. Values longer than SPLITPOINT are split: a header
 * property holds LONG_PROPERTYE_FLAG plus the chunk count, and each chunk is saved under the name
 * with "_s0", "_s1" and so on added. Reading a property checks for that flag and joins the chunks
 * back together. Property names are upper-cased when saved and compared upper-cased when read. The
 * overloads without a presentation argument use the add-in's active presentation.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using System.Reflection;
using System.IO;
namespace XJPowerPoint
{
    /// <summary>
    /// 用来将数据本地化到文档里的类
    /// </summary>
    class OfficeSaver
    {
        /// <summary>
        /// Longest value kept in one property; a longer value is cut into chunks of this many
        /// characters.
        /// </summary>
        const int SPLITPOINT = 250;
        /// <summary>
        /// Prefix of a header value whose remainder is the chunk count, e.g. "LONG_PROPERTYE_FLAG3"
        /// for three chunks.
        /// </summary>
        const string LONG_PROPERTYE_FLAG = "LONG_PROPERTYE_FLAG";
        /// <summary>
        /// 读Ppt文件内保存的属性
        /// </summary>
        /// <param name="propertyName">属性名称</param>
        /// <returns></returns>
        public static string ReadDocumentProperty(string propertyName)
        {
            Presentation presentation = ThisAddIn.curApp().ActivePresentation;
            return ReadDocumentProperty(presentation, propertyName);
        }

        /// <summary>
        /// 读Ppt文件内保存的属性
        /// </summary>
        /// <param name="presentation">PPT文档</param>
        /// <param name="propertyName">属性名称</param>
        /// <returns></returns>
        public static string ReadDocumentProperty(Presentation presentation, string propertyName)
        {
            DocumentProperties properties = (DocumentProperties)presentation.CustomDocumentProperties;
            // Both sides are upper-cased, so "Foo" and "FOO" find the same property.
            propertyName = propertyName.ToUpper();
            foreach (DocumentProperty pro in properties)
            {
                if (pro.Name.ToUpper() == propertyName)
                {
                    //如果找到返回该属性值
                    if (!pro.Value.ToString().StartsWith(LONG_PROPERTYE_FLAG))
                    {
                        return pro.Value.ToString();
                    }
                    else
                    {
                        // The property is a header, so the real value is rebuilt from its chunk
                        // properties.
                        return ReadLongDocumrnt(presentation, pro.Value.ToString(), propertyName);
                    }
                }
            }
            //如果没有找到返回null
            return null;
        }

        private static string ReadLongDocumrnt(Presentation presentation, string value, string propertyName)
        {
            // A value without the flag is returned unchanged.
            if (!value.StartsWith(LONG_PROPERTYE_FLAG))
            {
                return value;
            }

            // Strips the prefix and leaves only the count digits; "LONG_PROPERTYE_FLAG3" becomes
            // "3", so chunks _s0 to _s2 are read.
            value = value.Substring(LONG_PROPERTYE_FLAG.Length);
            int count;
            // If the remainder does not parse, count stays 0 and the method returns an empty
            // string before the loop re-parses it.
            int.TryParse(value, out count);
            if (count == 0) { return ""; }
            string result = "";
            for (int i = 0; i < int.Parse(value); i++)
            {
                // Chunk names match those written by SaveLongDocument, since names are compared
                // upper-cased. The chunks are read from the same presentation as the header.
                result += ReadDocumentProperty(presentation, propertyName + string.Format("_s{0}", i));
            }
            return result;
        }

        /// <summary>
        /// 保存属性
        /// </summary>
        /// <param name="propertyName">属性名称</param>
        /// <param name="value">属性值</param>
        public static void SaveDocumentProperty(string propertyName, string value)
        {
            // A null value is stored as an empty string.
            if (null == value)
            {
                value = "";
            }
            // A 250-character value is stored directly; 251 or more goes to the chunked path.
            if (value.Length > SPLITPOINT)
            {
                SaveLongDocument(propertyName, value);
                return;
            }
            DocumentProperties properties;
            Presentation presentation = ThisAddIn.curApp().ActivePresentation;
            properties = (DocumentProperties)presentation.CustomDocumentProperties;
            propertyName = propertyName.ToUpper();
            // Any existing property with the same name is deleted before the new one is added, so
            // the name appears only once.
            foreach (DocumentProperty pro in properties)
            {
                if (pro.Name.ToUpper() == propertyName)
                {
                    properties[propertyName].Delete();
                    break;
                }
            }
            // Stored as a plain string property, not linked to document content.
            properties.Add(propertyName, false, MsoDocProperties.msoPropertyTypeString, value, Type.Missing);
        }

        private static void SaveLongDocument(string propertyName, string value)
        {
            // Null input saves nothing.
            if (propertyName == null || value == null)
            {
                return;
            }
            int total = value.Length;
            // A 600-character value gives ceil(2.4) = 3 chunks.
            int count = (int)Math.Ceiling(total / (double)SPLITPOINT);
            // The header is short, so this recursive call stores it directly rather than splitting
            // it again.
            SaveDocumentProperty(propertyName, LONG_PROPERTYE_FLAG + count.ToString());
            string insert;
            for (int i = 0; i < count; i++)
            {
                if (i == count - 1)
                {
                    // The last chunk takes whatever remains; for 600 characters, i = 2 gives
                    // Substring(500, 100).
                    insert = value.Substring(SPLITPOINT * i, total - SPLITPOINT * i);
                }
                else
                {
                    insert = value.Substring(SPLITPOINT * i, SPLITPOINT);
                }
                // Each chunk is at most SPLITPOINT long, so this call stores it directly.
                SaveDocumentProperty(propertyName + string.Format("_s{0}", i), insert);
            }
            return;
        }

        /// <summary>
        /// 读幻灯片数据
        /// </summary>
        /// <param name="Sld"></param>
        /// <param name="k"></param>
        /// <returns></returns>
        public static string ReadSliceData(Slide Sld, string k)
        {
            if (Sld == null)
            {
                return "";
            }
            // Returns the tag stored on the slide under key k.
            return Sld.Tags[k];
        }

        /// <summary>
        /// 存幻灯片数据
        /// </summary>
        /// <param name="Sld"></param>
        /// <param name="k"></param>
        /// <param name="v"></param>
        public static void SaveSliceData(Slide Sld, string k, string v)
        {
            if (Sld == null)
            {
                return;
            }
            // Removing the key first means the following Add replaces the old value.
            Sld.Tags.Delete(k);//可能存在同名的 删除原有KEY
            Sld.Tags.Add(k, v);
        }

        /// <summary>
        /// 删除键
        /// </summary>
        /// <param name="Sld"></param>
        /// <param name="k"></param>
        public static void deleteSliceData(Slide Sld, string k)
        {
            if (Sld == null)
            {
                return;
            }
            // Removes the tag for key k from the slide.
            Sld.Tags.Delete(k);
        }

        /// <summary>
        /// 读文件数据
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string ReadFile(string key)
        {
            try
            {
                // The key is used as a file name inside the public documents folder.
                string filepath = string.Format(@"C:\Users\Public\Documents\{0}", key);
                if (!File.Exists(filepath))
                {
                    return "";
                }
                // Reads with Encoding.Default, the same encoding WriteFile uses to write.
                StreamReader sr = new StreamReader(filepath, Encoding.Default);
                string line = "";
                string str = "";
                while ((line = sr.ReadLine()) != null)
                {
                    // Lines are joined with no separator, so line breaks in the file are not kept.
                    str += line;
                }
                sr.Close();
                return str;
            }
            catch (Exception)
            {
                // Any failure returns an empty string, the same as a missing file.
                return "";
            }
        }

        /// <summary>
        /// 写文件数据
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public static bool WriteFile(string key, string value)
        {
            try
            {
                string filepath = string.Format(@"C:\Users\Public\Documents\{0}", key);
                if (File.Exists(filepath))
                {
                    // Deleting first means the file holds only the new bytes afterwards.
                    File.Delete(filepath);
                }
                FileStream fs = new FileStream(filepath, FileMode.OpenOrCreate);
                byte[] data = Encoding.Default.GetBytes(value);
                fs.Write(data, 0, data.Length);
                fs.Flush();
                fs.Close();
                return true;
            }
            catch (Exception)
            {
                // Any failure while writing is reported as false.
                return false;
            }
        }
    }
}
