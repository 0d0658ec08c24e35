// Stand-in for the PropertyGridEx control: a PropertyGrid that shows a collection of CustomProperty
// items by category, writes edits back into them, and uses their editors and converters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;

namespace PropertyGridEx
{
    public class PropertyGridEx : PropertyGrid
    {
        readonly CustomPropertyCollection item = new CustomPropertyCollection();
        // The designer styles these parts; this grid keeps its own and does not show them.
        readonly Label docCommentTitle = new Label();
        readonly Label docCommentDescription = new Label();
        readonly ToolStrip toolStrip = new ToolStrip();
        bool showCustomProperties;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public CustomPropertyCollection Item { get { return item; } }

        public bool ShowCustomProperties
        {
            get { return showCustomProperties; }
            set
            {
                showCustomProperties = value;
                SelectedObject = value ? item : null;
            }
        }

        public Label DocCommentTitle { get { return docCommentTitle; } }
        public Label DocCommentDescription { get { return docCommentDescription; } }
        public Image DocCommentImage { get; set; }
        public ToolStrip ToolStrip { get { return toolStrip; } }

        /// <summary>Shows the items as they are now.</summary>
        public override void Refresh()
        {
            if (showCustomProperties)
            {
                SelectedObject = null;
                SelectedObject = item;
            }
            base.Refresh();
        }
    }

    public class CustomProperty
    {
        public CustomProperty(string name, object value, bool readOnly, string category, string description, bool visible)
        {
            Name = name;
            Value = value;
            ReadOnly = readOnly;
            Category = category;
            Description = description;
            Visible = visible;
            Type = value != null ? value.GetType() : typeof(string);
        }

        public string Name { get; set; }
        public object Value { get; set; }
        public bool ReadOnly { get; set; }
        public string Category { get; set; }
        public string Description { get; set; }
        public bool Visible { get; set; }
        public Type Type { get; set; }
        public UITypeEditor CustomEditor { get; set; }
        public TypeConverter CustomTypeConverter { get; set; }

        public class CustomPropertyDescriptor : PropertyDescriptor
        {
            public CustomPropertyDescriptor(CustomProperty customProperty)
                : base(customProperty.Name, new Attribute[] { new CategoryAttribute(customProperty.Category), new DescriptionAttribute(customProperty.Description) })
            {
                CustomProperty = customProperty;
            }

            public CustomProperty CustomProperty { get; private set; }

            public override Type ComponentType { get { return typeof(CustomPropertyCollection); } }
            public override bool IsReadOnly { get { return CustomProperty.ReadOnly; } }
            public override Type PropertyType { get { return CustomProperty.Type; } }
            public override TypeConverter Converter { get { return CustomProperty.CustomTypeConverter ?? base.Converter; } }
            public override bool CanResetValue(object component) { return false; }
            public override void ResetValue(object component) { }
            public override bool ShouldSerializeValue(object component) { return false; }
            public override object GetValue(object component) { return CustomProperty.Value; }

            public override void SetValue(object component, object value)
            {
                CustomProperty.Value = value;
                OnValueChanged(component, EventArgs.Empty);
            }

            public override object GetEditor(Type editorBaseType)
            {
                if (CustomProperty.CustomEditor != null && editorBaseType == typeof(UITypeEditor))
                    return CustomProperty.CustomEditor;
                return base.GetEditor(editorBaseType);
            }
        }
    }

    /// <summary>The items of the grid; it describes itself to the grid as one property per visible item.</summary>
    public class CustomPropertyCollection : CollectionBase, ICustomTypeDescriptor
    {
        public int Add(CustomProperty value)
        {
            return List.Add(value);
        }

        public CustomProperty this[int index]
        {
            get { return (CustomProperty)List[index]; }
            set { List[index] = value; }
        }

        public void Remove(string name)
        {
            foreach (var property in InnerList.Cast<CustomProperty>().Where(p => p.Name == name).ToList())
                List.Remove(property);
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return new PropertyDescriptorCollection(InnerList.Cast<CustomProperty>().Where(p => p.Visible)
                .Select(p => (PropertyDescriptor)new CustomProperty.CustomPropertyDescriptor(p)).ToArray());
        }

        public PropertyDescriptorCollection GetProperties() { return GetProperties(null); }
        public AttributeCollection GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
        public string GetClassName() { return TypeDescriptor.GetClassName(this, true); }
        public string GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
        public TypeConverter GetConverter() { return TypeDescriptor.GetConverter(this, true); }
        public EventDescriptor GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
        public PropertyDescriptor GetDefaultProperty() { return null; }
        public object GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
        public EventDescriptorCollection GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
        public EventDescriptorCollection GetEvents() { return TypeDescriptor.GetEvents(this, true); }
        public object GetPropertyOwner(PropertyDescriptor pd) { return this; }
    }
}
