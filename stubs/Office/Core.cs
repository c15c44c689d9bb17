// Stand-in for Microsoft.Office.Core (the Office type library): only the types and members that
// the add-in calls. Document properties live in memory and are written with their presentation.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Core
{
    public enum MsoTriState
    {
        msoTrue = -1,
        msoFalse = 0,
        msoCTrue = 1,
        msoTriStateMixed = -2,
        msoTriStateToggle = -3
    }

    public enum MsoDocProperties
    {
        msoPropertyTypeNumber = 1,
        msoPropertyTypeBoolean = 2,
        msoPropertyTypeDate = 3,
        msoPropertyTypeString = 4,
        msoPropertyTypeFloat = 5
    }

    public enum MsoSyncEventType
    {
        msoSyncEventDownloadInitiated = 0
    }

    public enum RibbonControlSize
    {
        RibbonControlSizeRegular = 0,
        RibbonControlSizeLarge = 1
    }

    public class DocumentProperty
    {
        internal DocumentProperties owner;

        public string Name { get; internal set; }

        public object Value { get; set; }

        public void Delete()
        {
            owner.items.Remove(this);
        }
    }

    /// <summary>
    /// Custom document properties; names compare without case, as in Office.
    /// </summary>
    public class DocumentProperties : IEnumerable
    {
        internal readonly List<DocumentProperty> items = new List<DocumentProperty>();

        /// <summary>
        /// A number is compared as a name here, unlike Office, where a number picks the property by
        /// position.
        /// </summary>
        public DocumentProperty this[object index]
        {
            get
            {
                foreach (DocumentProperty p in items)
                {
                    if (string.Compare(p.Name, index.ToString(), true) == 0)
                    {
                        return p;
                    }
                }
                throw new System.ArgumentException("Invalid property name: " + index);
            }
        }

        /// <summary>
        /// Type and the link arguments are ignored here and Value is kept as given; Office types
        /// the property by Type.
        /// </summary>
        public DocumentProperty Add(string Name, bool LinkToContent, object Type, object Value, object LinkSource)
        {
            foreach (DocumentProperty p in items)
            {
                if (string.Compare(p.Name, Name, true) == 0)
                {
                    throw new System.ArgumentException("A property with this name already exists: " + Name);
                }
            }
            DocumentProperty prop = new DocumentProperty { owner = this, Name = Name, Value = Value };
            items.Add(prop);
            return prop;
        }

        public IEnumerator GetEnumerator()
        {
            return items.ToArray().GetEnumerator();
        }
    }
}
