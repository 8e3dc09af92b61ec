using static GalmeVio.G;
using GalmeVio.Domain;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalmeVio.Model
{
    /// <summary>
    /// Encapsulates the main components of a database query.
    /// </summary>
    public class GarveviaSqlQueryElements
    {
        /// <summary>
        /// CSV delimiter text.
        /// </summary>
        private const string listDelimiter = ", ";

        /// <summary>
        /// Delimiters.
        /// </summary>
        private readonly char[] delims = { ',' };
        
        /// <summary>
        /// The fields, split from the field list.
        /// </summary>
        private List<string> _fields;

        /// <summary>
        /// SQL's Order By clause.
        /// </summary>
        private string _orderBy;

        /// <summary>
        /// SQL.
        /// </summary>
        private string _sql;

        /// <summary>
        /// SQL's fields.
        /// </summary>
        private string _sqlFieldList;

        /// <summary>
        /// SQL's Where clause.
        /// </summary>
        private string _whereClause;

        /// <summary>
        /// Initialises variables.
        /// </summary>
        public GarveviaSqlQueryElements()
        {
            // Init sets every field, so the getters that call Replace on the clause strings start
            // from "" rather than null.
            Init();
        }

        /// <summary>
        /// Initialise the variables.
        /// </summary>
        /// <param name="area">The datbase area type.</param>
        /// <param name="fieldList">The field names from the quecry in CSV format.</param>
        public GarveviaSqlQueryElements(Entities area, string fieldList)
        {
            // Init runs first, so the area and field list assigned after it replace its defaults.
            Init();
            HcArea = area;
            _sqlFieldList = fieldList;
        }

        /// <summary>
        /// The Garvevia database area.
        /// </summary>
        public Entities HcArea { get; set; }

        /// <summary>
        /// The SQL field list.
        /// </summary>
        public string FieldList
        {
            // The list is stored as set and cleaned on each read, so the getter returns the
            // cleaned form, not the stored text.
            get => CleanFieldList(_sqlFieldList);
            set
            {
                // Emptying the cached fields makes Fields() split the new list on its next call;
                // otherwise the old names would stay cached.
                _fields = new List<string>();
                _sqlFieldList = value;
            }
        }

        /// <summary>
        /// The SQL Where clause.
        /// </summary>
        public string WhereClause
        {
            // Line breaks become spaces, so the clause stays on one line without joining words.
            get => _whereClause.Replace(Environment.NewLine, " ");
            set => _whereClause = value;
        }

        /// <summary>
        /// The SQL Order By clause.
        /// </summary>
        public string OrderBy
        {
            get => _orderBy.Replace(Environment.NewLine, " ");
            set => _orderBy = value;
        }

        /// <summary>
        /// The SQL statement.
        /// </summary>
        public string Sql
        {
            // A null SQL reads back as an empty string.
            get => _sql ?? "";
            set => _sql = value;
        }


        /// <summary>
        /// Initialise the internal variables.
        /// </summary>
        private void Init()
        {
            // Asset is the area when none is given.
            HcArea = Entities.Asset;
            _sqlFieldList = "";
            _whereClause = "";
            _orderBy = "";

            _fields = new List<string>();
            _sql = "";
        }

        /// <summary>
        /// Get rid of crap in the list.
        /// </summary>
        /// <param name="fieldList">The field list.</param>
        /// <returns>The clean field list.</returns>
        public string CleanFieldList(string fieldList)
        {
            var outString = "";
            if (!string.IsNullOrEmpty(fieldList))
            {
                // Empty entries are dropped, so "a,,b" gives two fields.
                var cleanFields = fieldList.Split(delims, StringSplitOptions.RemoveEmptyEntries).ToList();

                // CSV list.
                foreach (var field in cleanFields)
                    outString += field.Trim() + listDelimiter;
                // Removes the delimiter the loop adds after the last field: " a ,b" becomes "a, b,
                // " and then "a, b".
                outString = outString.Substring(0, outString.Length - listDelimiter.Length);
            }
            // Line breaks are removed outright, not replaced, so a break inside a name joins its
            // two halves.
            return outString.Replace(Environment.NewLine, "");
        }

        /// <summary>
        /// Get the list of fields.
        /// </summary>
        /// <returns>The fields.</returns>
        public List<string> Fields()
        {
            // Don't split every time
            if (string.IsNullOrEmpty(FieldList)) return new List<string>();

            // An empty cache means the list is not split yet. FieldList is already cleaned, so
            // only leading spaces are left to trim.
            if (_fields.Count == 0)
            {
                _fields = new List<string>();
                var fields = FieldList.Split(delims, StringSplitOptions.RemoveEmptyEntries).ToList();
                foreach (var field in fields)
                    _fields.Add(field.TrimStart());
            }
            return _fields;
        }

        /// <summary>
        /// With the field names we can determine the types.
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, Type> FieldProperties()
        {
            var props = new Dictionary<string, Type>();

            foreach (var f in Fields())
            {
                var field = f.Trim();
                // The type comes from the first letter of the field name: M decimal, F or G
                // double, D or T DateTime, I, P or L int, Y bool, anything else string.
                // "M_EstimatedLabourCost" gives decimal?. Dictionary.Add throws if a field name
                // repeats.
                if (field.Substring(0, 1).ToUpper().Equals("M")) props.Add(field, typeof(decimal?));
                else if (field.Substring(0, 1).ToUpper().Equals("F") ||
                         field.Substring(0, 1).ToUpper().Equals("G")) props.Add(field, typeof(double?));
                else if (field.Substring(0, 1).ToUpper().Equals("D")) props.Add(field, typeof(DateTime?));
                else if (field.Substring(0, 1).ToUpper().Equals("T")) props.Add(field, typeof(DateTime?));
                else if (field.Substring(0, 1).ToUpper().Equals("I") ||
                         field.Substring(0, 1).ToUpper().Equals("P") ||
                         field.Substring(0, 1).ToUpper().Equals("L")) props.Add(field, typeof(int?));
                else if (field.Substring(0, 1).ToUpper().Equals("Y")) props.Add(field, typeof(bool?));
                else props.Add(field, typeof(string));
            }
            return props;
        }
    }
}
