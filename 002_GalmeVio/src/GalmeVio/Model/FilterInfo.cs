/*
 * Holds a property name with its where text, order-by text and type.
 */
using System;

namespace GalmeVio.Model
{
	public class FilterInfo
	{
		public string PropertyName {get;set;}
		public string Where {get;set;}
		public string OrderBy {get;set;}
		public Type Type{ get;set; }
	}
}
