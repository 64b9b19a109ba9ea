/*
 * Builds names for a mail from its sender name, sender address and subject, and stores naming
 * schemas as XML. Each NSField yields one piece of a name. NSField.Load turns a field element back
 * into a new field by its type attribute, and SaveList and LoadList write and read a named list of
 * them. WizardNamingSchema joins the non-empty values of its active fields with an underscore.
 * AdvancedNamingSchema parses its expression of text and %Tag% markers against its fields on each
 * call.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace MessageCenter
{
    /// <summary>
    /// One field of a naming schema: it gives its part of a name from a mail's fields. Tag names
    /// the field in XML and in an advanced expression (%Tag%).
    /// </summary>
    public abstract class NSField
    {
        /// <summary>
        /// Tag is written as the type attribute and matched by Load, so changing a subclass's value
        /// stops earlier saved schemas from loading that field.
        /// </summary>
        public abstract string Tag { get; }

        public virtual string Caption { get { return Tag; } }

        public abstract string GetValue(string senderName, string senderEmail, string subject);

        /// <summary>
        /// Writes a field element holding only the type attribute; a subclass that carries data
        /// overrides this to add attributes that Load reads back.
        /// </summary>
        internal virtual void Save(XmlTextWriter x)
        {
            x.WriteStartElement("field");
            x.WriteAttributeString("type", Tag);
            x.WriteEndElement();
        }

        internal static NSField Load(XmlNode node)
        {
            XmlAttribute type = node.Attributes["type"];
            // A missing type attribute becomes an empty string, which matches no case, so the
            // field loads as null.
            switch (type == null ? "" : type.Value)
            {
                case FromNameNSField.TagName: return new FromNameNSField();
                case FromEmailNameNSField.TagName: return new FromEmailNameNSField();
                case SubjectNSField.TagName: return new SubjectNSField();
                // A missing text attribute gives a custom field with empty text, and the wizard's
                // MakeName then leaves that field out.
                case CustomTextNSField.TagName:
                    XmlAttribute text = node.Attributes["text"];
                    return new CustomTextNSField(text == null ? "" : text.Value);
            }
            // Unknown types give null; LoadList drops them, so one unreadable element does not
            // stop the rest from loading.
            return null;
        }

        internal static List<NSField> LoadList(XmlNode node)
        {
            List<NSField> result = new List<NSField>();
            // A missing list element gives an empty list, and both schemas' Load methods then keep
            // their current offered fields.
            if (node != null)
                foreach (XmlNode child in node.ChildNodes)
                {
                    // Only child elements named field are read; text, whitespace, comment nodes
                    // and other elements are skipped.
                    NSField field = child.Name == "field" ? Load(child) : null;
                    if (field != null)
                        result.Add(field);
                }
            return result;
        }

        internal static void SaveList(XmlTextWriter x, string element, List<NSField> fields)
        {
            x.WriteStartElement(element);
            foreach (NSField field in fields)
                field.Save(x);
            x.WriteEndElement();
        }

        /// <summary>
        /// Fields are equal when they have the same runtime type and caption: any two
        /// FromNameNSField instances match, and custom text fields match only when their text is
        /// equal. WizardSchemaControl's Contains check depends on this.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj != null && obj.GetType() == GetType() && ((NSField)obj).Caption == Caption;
        }

        public override int GetHashCode()
        {
            return Caption.GetHashCode();
        }

        public override string ToString()
        {
            return Caption;
        }
    }

    public class FromNameNSField : NSField
    {
        internal const string TagName = "FromName";
        public override string Tag { get { return TagName; } }
        public override string Caption { get { return "From name"; } }
        public override string GetValue(string senderName, string senderEmail, string subject) { return senderName ?? ""; }
    }

    public class FromEmailNameNSField : NSField
    {
        internal const string TagName = "FromEmail";
        public override string Tag { get { return TagName; } }
        public override string Caption { get { return "From e-mail address"; } }
        public override string GetValue(string senderName, string senderEmail, string subject) { return senderEmail ?? ""; }
    }

    public class SubjectNSField : NSField
    {
        internal const string TagName = "Subject";
        public override string Tag { get { return TagName; } }
        public override string Caption { get { return "Subject"; } }
        public override string GetValue(string senderName, string senderEmail, string subject) { return subject ?? ""; }
    }

    /// <summary>A field holding a fixed text (the wizard's custom field).</summary>
    public class CustomTextNSField : NSField
    {
        internal const string TagName = "Text";

        public CustomTextNSField(string text)
        {
            // Null text is stored as empty, so Caption, GetValue and Save get a string in every
            // case.
            Text = text ?? "";
        }

        public string Text { get; private set; }
        public override string Tag { get { return TagName; } }
        public override string Caption { get { return Text; } }
        public override string GetValue(string senderName, string senderEmail, string subject) { return Text; }

        internal override void Save(XmlTextWriter x)
        {
            x.WriteStartElement("field");
            x.WriteAttributeString("type", Tag);
            x.WriteAttributeString("text", Text);
            x.WriteEndElement();
        }
    }

    /// <summary>The wizard's schema: the active fields, in order, joined by Separator.</summary>
    public class WizardNamingSchema
    {
        public const string Separator = "_";

        List<NSField> _fields;
        List<NSField> _active = new List<NSField>();

        public WizardNamingSchema(List<NSField> fields)
        {
            _fields = fields ?? new List<NSField>();
        }

        /// <summary>The fields offered.</summary>
        public List<NSField> Fields { get { return _fields; } }

        /// <summary>The fields used, in order; custom text fields live only here. Set takes a copy.</summary>
        public List<NSField> ActiveFields
        {
            get { return _active; }
            // Copying keeps later edits to the caller's list, such as WizardSchemaControl's
            // working list, out of the schema until it is set again.
            set { _active = value == null ? new List<NSField>() : new List<NSField>(value); }
        }

        /// <summary>The active fields' values for a mail, empty ones left out, joined.</summary>
        public string MakeName(string senderName, string senderEmail, string subject)
        {
            List<string> parts = new List<string>();
            foreach (NSField field in _active)
            {
                string value = field.GetValue(senderName, senderEmail, subject);
                // Empty values are dropped before joining, so no doubled or trailing separators
                // appear. For example, active FromName, custom "inv" and Subject, with no sender
                // name and subject "Hi", give "inv_Hi".
                if (!string.IsNullOrEmpty(value))
                    parts.Add(value);
            }
            return string.Join(Separator, parts.ToArray());
        }

        internal void Save(XmlTextWriter x)
        {
            NSField.SaveList(x, "fields", _fields);
            NSField.SaveList(x, "active", _active);
        }

        internal void Load(XmlNode node)
        {
            // Offered fields are replaced only when the XML lists some; otherwise the fields
            // passed to the constructor stay.
            List<NSField> fields = NSField.LoadList(node["fields"]);
            if (fields.Count > 0)
                _fields = fields;
            // Active fields are replaced on every load, so a missing active element leaves the
            // schema with none.
            _active = NSField.LoadList(node["active"]);
        }
    }

    /// <summary>
    /// The advanced schema: an expression of text and %Tag% field names, e.g. "%Subject% (%FromName%)".
    /// </summary>
    public class AdvancedNamingSchema
    {
        List<NSField> _fields;

        public AdvancedNamingSchema(List<NSField> fields)
        {
            _fields = fields ?? new List<NSField>();
            Expression = "";
        }

        public List<NSField> Fields { get { return _fields; } }

        public string Expression { get; set; }

        /// <summary>
        /// Tags are matched without regard to case, so %subject% finds Subject; the first field
        /// with that tag wins.
        /// </summary>
        NSField Find(string tag)
        {
            foreach (NSField field in _fields)
                if (string.Equals(field.Tag, tag, StringComparison.OrdinalIgnoreCase))
                    return field;
            return null;
        }

        /// <summary>
        /// Splits the expression into literal text and fields. Returns false when a % is not
        /// closed or names no field of the schema.
        /// </summary>
        bool Parse(List<object> parts)
        {
            // Every % opens a field marker, so an expression cannot hold a literal percent sign.
            string expr = Expression ?? "";
            int pos = 0;
            while (pos < expr.Length)
            {
                int start = expr.IndexOf('%', pos);
                if (start < 0)
                {
                    parts.Add(expr.Substring(pos));
                    break;
                }
                if (start > pos)
                    parts.Add(expr.Substring(pos, start - pos));
                // For "%Subject% (%FromName%)", the first marker spans indexes 0 to 8 and pos
                // becomes 9. The text " (" is added, the second marker spans 11 to 20, and ")"
                // remains. The parts are Subject, " (", FromName, ")".
                int end = expr.IndexOf('%', start + 1);
                if (end < 0)
                    return false;
                // The name between the two percent signs is looked up, and an unknown name fails
                // the whole parse.
                NSField field = Find(expr.Substring(start + 1, end - start - 1));
                if (field == null)
                    return false;
                parts.Add(field);
                pos = end + 1;
            }
            return true;
        }

        /// <summary>True when the expression is not empty and every %name% is one of the fields.</summary>
        public bool Check()
        {
            // An empty expression fails here even though Parse accepts it.
            return !string.IsNullOrEmpty(Expression) && Parse(new List<object>());
        }

        /// <summary>The expression with each field replaced by its value for a mail; "" when it does not check.</summary>
        public string MakeName(string senderName, string senderEmail, string subject)
        {
            List<object> parts = new List<object>();
            if (!Parse(parts))
                return "";
            StringBuilder name = new StringBuilder();
            foreach (object part in parts)
                name.Append(part is NSField ? ((NSField)part).GetValue(senderName, senderEmail, subject) : (string)part);
            return name.ToString();
        }

        internal void Save(XmlTextWriter x)
        {
            x.WriteElementString("expression", Expression ?? "");
            NSField.SaveList(x, "fields", _fields);
        }

        internal void Load(XmlNode node)
        {
            XmlNode expr = node["expression"];
            Expression = expr == null ? "" : expr.InnerText;
            List<NSField> fields = NSField.LoadList(node["fields"]);
            if (fields.Count > 0)
                _fields = fields;
        }
    }
}
