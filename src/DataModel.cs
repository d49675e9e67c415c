using System.Collections;

namespace DataModel
{
    /// <summary>
    /// A field of a data source. State 3 or more keeps it off the canvas.
    /// </summary>
    public class Attribute
    {
        public string Caption;
        public bool IsPKey;
        public int State;
    }

    /// <summary>
    /// A table, view, SQL or procedure source. Attributes holds DataModel.Attribute items.
    /// </summary>
    public class DataSource
    {
        public ArrayList Attributes = new ArrayList();
    }

    public class ViewDataSource : DataSource
    {
    }
}
