// Stand-in for Space.Unity's TypeConverter, an outside library. src/Advisor.cs only names it in a
// using alias and calls nothing on it.
namespace Space.Unity
{
    public static class TypeConverter
    {
    }
}
