/*
 * Describes one page of a paged result: the base class carries record and page counts, and the
 * generic subclass adds the page's items plus hashtable lookups. The constructor creates every
 * collection except Data and sets SpecialStatusCode to an empty string.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GalmeVio.Model
{
    [Serializable]
    public class PageDataBase : GalmeVio.Domain.IPageDataBase
    {
        public int TotalRecords { get; set; }
        public int TotalPages { get; set; }
        public int CurrentPage { get; set; }
        public int PageSize { get; set; }
    }

    public class PageData<T> : PageDataBase
    {
        /// <summary>
        /// Unlike the other collections, the constructor leaves this null until it is assigned.
        /// </summary>
        public List<T> Data { get; set; }

        public List<string> Codes { get; set; }
        public Hashtable AttachedFileCounts { get; set; }

        public Hashtable EntityStatus { get; set; }

        public string SpecialStatusCode { set; get; }
        public Hashtable HasGps { set; get; }

        public PageData()
        {
            Codes = new List<string>();
            AttachedFileCounts = new Hashtable();
            EntityStatus = new Hashtable();
            SpecialStatusCode = "";
            HasGps = new Hashtable();
        }
    }
}
