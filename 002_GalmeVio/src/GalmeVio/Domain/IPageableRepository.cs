using GalmeVio.Model;
using System.Collections.Generic;

namespace GalmeVio.Domain
{
    /// <summary>
    /// The non-generic form fixes T to object and adds saving.
    /// </summary>
    public interface IPageableRepository : IPageableRepository<object>, ISaveableRepository
    {
        bool IsLoadPresetStandardLists { get; set; }
    }
    
    /// <summary>
    /// This function is used for accessing results from a saved search
    /// </summary>
    /// <typeparam name="T">T indicates which type the results of
    /// this repository will take (generally <see cref="IRaggedArray"/> </typeparam>
    public interface IPageableRepositorySavedSearch<T>
    {
        /// <summary>
        /// Returns one page of rows, each a dictionary from field name to value; the record count
        /// comes back separately through totalRecords.
        /// </summary>
        List<Dictionary<string, object>> GetPageRaggedArray(int page, int pageSize,
            List<ExpressionNode> expression, string orderByClause, string classCode, string requiredFields, out int totalRecords);

        /// <summary>
        /// Caps the result with maxRecords instead of paging, and gives no total count.
        /// </summary>
        List<Dictionary<string, object>> FindAllRaggedArray(int maxRecords, List<ExpressionNode> expression, string orderByClause, string requiredFields);
    }

    public interface IPageableRepository<T>
    {
        IHcQueryContext QueryContext { get; set; }

        PageData<T> GetPage(int page, int pageSize, List<ExpressionNode> expression);

        /// <summary>
        /// Each overload adds one argument: first an order-by clause, then the field names.
        /// </summary>
        PageData<T> GetPage(int page, int pageSize, List<ExpressionNode> expression, string orderByClause);

        PageData<T> GetPage(int page, int pageSize, List<ExpressionNode> expression, string orderByClause, string fieldNames);
    }
}
