/*
 * Attribute tying a model property to a column name, with an optional mandatory flag and a short
 * name worked out on demand.
 */
using System;
using System.Linq;

namespace GalmeVio.Model
{
    public class DataMapping : Attribute
    {
        public DataMapping(string column)
        {
            _column = column;
        }

        /// <summary>
        /// keyField feeds IsMandatory; the one-argument constructor leaves it false.
        /// </summary>
        public DataMapping(string column, bool keyField)
        {
            _column = column;
            _isMandatory = keyField;
        }

        private string _column { get; }
        private string _shortName { get; set; }
        private bool _isMandatory { get; }
        public string FullName => _column;

        /// <summary>
        /// Keeps the text after the last dot, so "Cost.S_Code" yields "S_Code", while a name with
        /// no dot comes back whole.
        /// </summary>
        public string ShortName
        {
            get
            {
                // return _shortName if populated
                if (!string.IsNullOrEmpty(_shortName)) return _shortName;
                // else use the cleansed _column as the short name
                return ShortenName(_column);
            }
        }

        public bool IsMandatory => _isMandatory;

        /// <summary>
        /// Caches the result in _shortName for later reads; the column must not be null, since
        /// Split is called on it.
        /// </summary>
        private string ShortenName(string columnName)
        {
            _shortName = columnName.Split('.').Last();
            return _shortName;
        }
    }
}
