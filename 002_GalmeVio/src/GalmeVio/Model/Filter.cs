/*
 * Base for filter nodes: a property name, an operator and up to two values.
 */
using static GalmeVio.G;

namespace GalmeVio.Model
{
	public class Filter
	{
        public FilterOperators Operator;
        public string Property;
        public object value;
        public object value2;        
    }
}
