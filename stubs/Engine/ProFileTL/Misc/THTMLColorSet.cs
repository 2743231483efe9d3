// Stand-in for the host tax engine: ProFileTL.Misc.THTMLColorSet, the colours the host shows a form in (as
// 0x02RRGGBB values): its background, its input fields, its text and its shading.
namespace ProFileTL.Misc
{
    public partial class THTMLColorSet
    {
        public THTMLColorSet(int background, int field, int text, int shade)
        {
            Background = background;
            Field = field;
            Text = text;
            Shade = shade;
        }

        public int Background { get; }
        public int Field { get; }
        public int Text { get; }
        public int Shade { get; }
    }
}
