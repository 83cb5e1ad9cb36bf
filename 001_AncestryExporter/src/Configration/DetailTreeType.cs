/*
 * Detail tree styles Oushi, Sushi and LieBiao, valued 0, 1 and 2.
 */
namespace AncestryExporter.Configration
{
    public enum DetailTreeType
    {
        Oushi,
        Sushi,
        LieBiao
    }
}
