// Stand-in for Square.Retrofit2: the HTTP response type a task result is declared with.
namespace Retrofit2
{
    public class Response<T>
    {
        public T Body { get; }
    }
}
