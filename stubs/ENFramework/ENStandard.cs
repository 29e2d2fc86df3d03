// Stand-in for the host client framework: only what the add-in calls, and what a host needs to raise its events.
using System;
using System.Collections.Generic;
using LanveTec.ENFramework;
using LanveTec.ENFramework.Client;

namespace LanveTec.ENStandard
{
    /// <summary>A list whose items are found by name.</summary>
    public class NamedObjectList<T> : List<T> where T : class
    {
        private readonly Func<T, string> nameOf;

        public NamedObjectList(Func<T, string> nameOf)
        {
            this.nameOf = nameOf;
        }

        public bool TryGet(string name, out T item)
        {
            item = this.Find(x => this.nameOf(x) == name);
            return item != null;
        }
    }

    public class PropertyType
    {
    }

    public class TextPropertyType : PropertyType
    {
    }

    /// <summary>What offers a property's values to the user.</summary>
    public class PropertyEnumerator
    {
    }

    /// <summary>Offers the property's fixed values as a list.</summary>
    public class FixedValuesEnumerator : PropertyEnumerator
    {
    }

    public class PropertyConfiguration
    {
        public PropertyEnumerator Enumerator { get; set; }
    }

    /// <summary>One entry of a fixed-values list.</summary>
    public class PropertyValue
    {
        public PropertyValue(int index, string value)
        {
            this.Index = index;
            this.Value = value;
        }

        public int Index { get; private set; }
        public string Value { get; private set; }
    }

    /// <summary>A table column.</summary>
    public class TableProperty
    {
        public TableProperty()
        {
            this.Configuration = new PropertyConfiguration();
        }

        public string Text { get; set; }
        public PropertyConfiguration Configuration { get; private set; }
    }

    public class TableCell
    {
        public TableCell()
        {
            this.PropertyValues = new List<PropertyValue>();
        }

        public TableProperty TableProperty { get; set; }
        public List<PropertyValue> PropertyValues { get; private set; }
    }

    public class TableRow : IENContentObject
    {
        public TableRow()
        {
            this.LoadedCells = new List<TableCell>();
        }

        public SectionCell SectionCell { get; set; }
        public int Index { get; set; }
        public List<TableCell> LoadedCells { get; private set; }
    }

    public class TableSectionCell
    {
        public TableSectionCell()
        {
            this.TableProperties = new NamedObjectList<TableProperty>(p => p.Text);
            this.TableRows = new List<TableRow>();
        }

        public NamedObjectList<TableProperty> TableProperties { get; private set; }
        public List<TableRow> TableRows { get; private set; }
    }

    public class PropertyInstance
    {
        public PropertyInstance()
        {
            this.Configuration = new PropertyConfiguration();
            this.PropertyValues = new List<PropertyValue>();
        }

        public string Name { get; set; }
        public PropertyType PropertyType { get; set; }
        public PropertyConfiguration Configuration { get; private set; }
        public List<PropertyValue> PropertyValues { get; private set; }
    }

    public class PropertyListCell
    {
        public PropertyListCell()
        {
            this.PropertyInstances = new NamedObjectList<PropertyInstance>(p => p.Name);
        }

        public NamedObjectList<PropertyInstance> PropertyInstances { get; private set; }
    }

    public class TablePropertyAddedEventArgs : SectionCellEventArgs
    {
        public TableProperty TableProperty { get; set; }
    }

    public class PropertyInstanceEventArgs : SectionCellEventArgs
    {
        public PropertyInstance PropertyInstance { get; set; }
    }

    public class TableField
    {
        public event EventHandler<TablePropertyAddedEventArgs> PropertyAdded;

        public void OnPropertyAdded(TablePropertyAddedEventArgs e)
        {
            this.PropertyAdded?.Invoke(this, e);
        }
    }

    public class PropertyListField
    {
        public event EventHandler<PropertyInstanceEventArgs> PropertyInstanceAdded;

        public void OnPropertyInstanceAdded(PropertyInstanceEventArgs e)
        {
            this.PropertyInstanceAdded?.Invoke(this, e);
        }
    }
}
