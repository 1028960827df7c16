/*
 * Declares the internal set of supported languages. Values start at English = 0 and count up in
 * the declared order.
 */
namespace Brasanix
{
    internal enum Language
    {
        English,
        Vietnamese,
        Portuguese,
        Russian,
        German,
        Thai,
        Korean,
        French,
        ChineseSimplified,
        ChineseTraditional,
        Japanese,
        Spanish,
        Arabic,
    }
}
