// Stand-in for WIA's interop, which no registry serves: a WIA scanner is a device.
// A caller builds a Device by adding a Property(id, value) to its Properties for each of its settings.
using System.Collections.Generic;

namespace WIA
{
    public class Device
    {
        public Properties Properties { get; } = new Properties();
    }

    public class Properties : List<Property>
    {
    }

    public class Property
    {
        private object value;

        public Property(int propertyID, object value)
        {
            PropertyID = propertyID;
            this.value = value;
        }

        public int PropertyID { get; }

        public object Value
        {
            get { return value; }
        }

        public void set_Value(ref object value)
        {
            this.value = value;
        }
    }
}
