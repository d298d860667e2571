// Stand-in for the program's hidden string table, which is not in these sources. Every id gives a
// fixed text that stands for the id alone and is safe inside a file path, so a writer and a reader
// of the same id meet; it holds none of the real texts.
namespace Resources
{
    class StringResources
    {
        public static string GetString(int id)
        {
            return "str" + id;
        }
    }
}
