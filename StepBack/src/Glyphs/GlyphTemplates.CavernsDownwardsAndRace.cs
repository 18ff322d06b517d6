/*
 * Supplies fixed character drawings as read-only string properties. Each getter takes no input,
 * reads no state and builds the same text on every call, so the properties can be read in any
 * order and any number of times. Every drawing is a leading "\r\n" followed by fourteen rows, each
 * ending in "\r\n", made of box-drawing lines, arrow-head glyphs, shading blocks and a few single
 * marker characters. The CAVERNDOWNWARDS_0_8 to _0_28 series stacks vertically: in many adjacent
 * pairs, the wall columns in the last row of one template recur in the first row of the
 * next-numbered one.
 */
namespace StepBack.Glyphs
{
    public partial class GlyphTemplates
    {
        /// <summary>
        /// Its last row has a long ═ floor ending in ╝, with a separate pair of ║ walls further
        /// right. In CAVERNDOWNWARDS_0_9 the shaft walls sit at those same columns, with the same
        /// "║       .║" spacing between them.
        /// </summary>
        public string CAVERNDOWNWARDS_0_8
        {
            get
            {
                // The string opens with "\r\n", so the first line is empty. String.Split on "\r\n"
                // gives sixteen entries for every template here: an empty first entry, the
                // fourteen rows, and an empty entry after the final terminator. Adding or removing
                // a row breaks the fourteen-row pattern shared by every other property.
                return "\r\n" +
                    "¶   ║        ◄║                                ¶\r\n" +
                    "  ╔═╝        ◄╚═════╗                           \r\n" +
                    "  ║           ▼▼▼▼▼▼╚═══════════════════════╗   \r\n" +
                    "  ║                 ▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼║   \r\n" +
                    "  ║.                                        ║   \r\n" +
                    "  ║.                                        ║   \r\n" +
                    "  ║.                                        ║   \r\n" +
                    "  ║.            ░░░░░░░░░░░░░░░░░░░░░       ║   \r\n" +
                    "  ║.                                        ║   \r\n" +
                    "  ║.                                        ║   \r\n" +
                    "  ╠═───                       ▲▲▲▲▲▲        ║   \r\n" +
                    "  ║                          ◄╔════╗        ║   \r\n" +
                    "  ║▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲║    ║        ║   \r\n" +
                    "¶ ╚═══════════════════════════╝    ║       .║  ¶\r\n";
            }
        }

        /// <summary>
        /// Almost every character is a space, apart from one narrow shaft near the right edge. Its
        /// left wall is ║ for the first five rows and │ from the sixth row on, and ► stands beside
        /// it in the last eight rows. Every other row has a . just inside the right wall,
        /// continuing the dotted column from the template above.
        /// </summary>
        public string CAVERNDOWNWARDS_0_9
        {
            get
            {
                return "\r\n" +
                    "¶                                  ║        ║  ¶\r\n" +
                    "                                   ║       .║   \r\n" +
                    "                                   ║        ║   \r\n" +
                    "                                   ║       .║   \r\n" +
                    "                                   ║        ║   \r\n" +
                    "                                   │       .║   \r\n" +
                    "                                   │►       ║   \r\n" +
                    "                                   │►      .║   \r\n" +
                    "                                   │►       ║   \r\n" +
                    "                                   │►      .║   \r\n" +
                    "                                   │►       ║   \r\n" +
                    "                                   │►      .║   \r\n" +
                    "                                   │►       ║   \r\n" +
                    "¶                                  │►      .║  ¶\r\n";
            }
        }

        /// <summary>
        /// Contains one § above the centre structure and one $ just inside the right wall on the
        /// twelfth row. The last row opens with "¶ ║    ◄║", the same prefix that opens the first
        /// row of CAVERNDOWNWARDS_0_11, so the ◄ column on the left runs on into it.
        /// </summary>
        public string CAVERNDOWNWARDS_0_10
        {
            get
            {
                // Several rows use C# escapes. "\\" in the literal is a single backslash and
                // "\\\\" is two, so "/┌───┐\\" draws as /┌───┐\. Column alignment must therefore
                // be checked on the drawn text: in those rows the source line is longer than the
                // row it produces.
                return "\r\n" +
                    "¶  ╔═════════════════════─────┬──┐ │▲▲      ║  ¶\r\n" +
                    "  ╔╝                          │  └─┼─┐▲▲▲▲  ║   \r\n" +
                    "  ║                           ▼    │ ├─┬┬┐► ║   \r\n" +
                    "  ║     ╔═╗                        │ │ ├┴┤► ║   \r\n" +
                    "  ║    ◄║ ║►                       ▼ │ │ │► ║   \r\n" +
                    "  ║    ◄║ ║►                         ▼ ▼ │  ║   \r\n" +
                    "  ║    ◄║ ║►                             │  ║   \r\n" +
                    "  ║    ◄║ ║►             §               ▼  ║   \r\n" +
                    "  ║    ◄║ ║►          /┌───┐\\               ║   \r\n" +
                    "  ║    ◄║ ║►         //│   │\\\\              ║   \r\n" +
                    "  ║    ◄║ ║        /┌──┘   └──┐\\            ║   \r\n" +
                    "  ║    ◄║ ║       //│         │\\\\          $║   \r\n" +
                    "  ║    ◄║ ╚════════─┘         └─════════════╝   \r\n" +
                    "¶ ║    ◄║                                      ¶\r\n";
            }
        }

        /// <summary>
        /// Its first row repeats the "¶ ║    ◄║" prefix of the previous template's last row, and
        /// the ◄ column ends after the second row. On the right, a ╔═╗ post with ◄ and ► on both
        /// sides starts on the tenth row and continues into CAVERNDOWNWARDS_0_12. The ░ wedge in
        /// the upper right widens by one column per row.
        /// </summary>
        public string CAVERNDOWNWARDS_0_11
        {
            get
            {
                return "\r\n" +
                    "¶ ║    ◄║   ┌──────────────────────────┐       ¶\r\n" +
                    "  ║    ◄║ ┌─┘                          └────┐   \r\n" +
                    "  ║     ║ │                               ░░│   \r\n" +
                    "  │     │ │                              ░░░│   \r\n" +
                    "  │     └─┘                             ░░░░│   \r\n" +
                    "  │                                    ░░░░░│   \r\n" +
                    "  │                                   ░░░░░░│   \r\n" +
                    "  └─────────┬┬┬┐                     ░░░░░░░│   \r\n" +
                    "            ├┴┴┘                       ╔═╗ .│   \r\n" +
                    "            │▼                        ◄║ ║►.│   \r\n" +
                    "            │►     ▲▲▲▲▲      ▲▲▲▲    ◄║ ║►.│   \r\n" +
                    "            │►    ▲┌───┐▲    ▲┌──┐▲   ◄║ ║►.│   \r\n" +
                    "            │►   ◄┌┘   └┐►  ◄┌┘  └┐►  ◄║ ║►.│   \r\n" +
                    "¶           │►   ◄│     │►  ◄│    │►  ◄║ ║►.│  ¶\r\n";
            }
        }

        /// <summary>
        /// This is the densest drawing in the series. It joins double lines with the ╬, ╦, ╩, ╠ and
        /// ╣ junction glyphs, so changing one glyph can leave a neighbouring line without a
        /// matching joint. The two ║ walls in the middle of the last row sit in the same columns as
        /// the shaft walls that open CAVERNDOWNWARDS_0_13.
        /// </summary>
        public string CAVERNDOWNWARDS_0_12
        {
            get
            {
                return "\r\n" +
                    "¶           │►   ◄│     │▲▲▲▲│    │►  ◄║ ║ .│  ¶\r\n" +
                    "          ╔╗│►   ◄│     └────┘    │►  ◄║ ║ .│   \r\n" +
                    "         ╔╬╝│►   ◄│               │►  ◄║ ║ .│   \r\n" +
                    "   ╔╦╦═══╩╝┌┘►   ◄│               │►   ╚═╝ .│   \r\n" +
                    "   ╠╬╝┌────┘     ◄│               │        .│   \r\n" +
                    "   ╠╣┌┤░░░░░░░░░░ ▼───────────────┤         │   \r\n" +
                    "   ╠╣├┤░░░░░░░░░░  ▼▼▼▼▼▼▼▼▼▼▼▼   ├────╔╗   │   \r\n" +
                    "   ╠╣├┤  ┌┬┬┬┬──                  │╔═══╩╝►  │   \r\n" +
                    "   ╠╣├┤  └┴┴┴┤►▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲ │║░░      │   \r\n" +
                    "   ╠╣├┤  ╔╦╦╗└────────────────────┘║   ╔╗►  │   \r\n" +
                    "   ╠╣├┤  ╚╩╩╩══════════════════════╝   ╠╣►  ║   \r\n" +
                    "   ╠╣└┘                                ╠╣►  ╠╗  \r\n" +
                    "   ╠╬╦╦╦╦╦╦═══════╗           ╔═══════╦╬╣   ╠╣  \r\n" +
                    "¶  ╚╩╩╩╩╩╩╝       ║           ║       ╚╩╩═══╩╝ ¶\r\n";
            }
        }

        /// <summary>
        /// Shows a straight shaft between two ║ walls. From the fifth to the ninth row the right
        /// wall steps one column left (╔╝ then ╚╗), and the inner ◄ glyphs fill rows six to eight.
        /// A . sits just inside the left wall on every other row from the fourth row down.
        /// </summary>
        public string CAVERNDOWNWARDS_0_13
        {
            get
            {
                return "\r\n" +
                    "¶                 ║           ║                ¶\r\n" +
                    "                  ║           ║                 \r\n" +
                    "                  ║           ║                 \r\n" +
                    "                  ║.          ║                 \r\n" +
                    "                  ║          ╔╝                 \r\n" +
                    "                  ║.        ◄║                  \r\n" +
                    "                  ║         ◄║                  \r\n" +
                    "                  ║.        ◄║                  \r\n" +
                    "                  ║          ╚╗                 \r\n" +
                    "                  ║.          ║                 \r\n" +
                    "                  ║           ║                 \r\n" +
                    "                  ║.          ║                 \r\n" +
                    "                  ║           ║                 \r\n" +
                    "¶                 ║.          ║                ¶\r\n";
            }
        }

        /// <summary>
        /// The ░ band starts one, two and three cells wide against the left wall. From the fourth
        /// row it moves one column right every other row, and from the fifth row it is four cells
        /// wide. The band stops after the tenth row; the same two ║ walls as in
        /// CAVERNDOWNWARDS_0_13 run through every row.
        /// </summary>
        public string CAVERNDOWNWARDS_0_14
        {
            get
            {
                return "\r\n" +
                    "¶                 ║░          ║                ¶\r\n" +
                    "                  ║░░         ║                 \r\n" +
                    "                  ║░░░        ║                 \r\n" +
                    "                  ║ ░░░       ║                 \r\n" +
                    "                  ║ ░░░░      ║                 \r\n" +
                    "                  ║  ░░░░     ║                 \r\n" +
                    "                  ║   ░░░░    ║                 \r\n" +
                    "                  ║    ░░░░   ║                 \r\n" +
                    "                  ║     ░░░░  ║                 \r\n" +
                    "                  ║      ░░░░ ║                 \r\n" +
                    "                  ║           ║                 \r\n" +
                    "                  ║           ║                 \r\n" +
                    "                  ║          .║                 \r\n" +
                    "¶                 ║           ║                ¶\r\n";
            }
        }

        /// <summary>
        /// Keeps the shaft walls of the templates above unchanged on all fourteen rows. The only
        /// content is a . just inside the right wall on the first, third and each other odd row,
        /// seven in total.
        /// </summary>
        public string CAVERNDOWNWARDS_0_15
        {
            get
            {
                return "\r\n" +
                    "¶                 ║          .║                ¶\r\n" +
                    "                  ║           ║                 \r\n" +
                    "                  ║          .║                 \r\n" +
                    "                  ║           ║                 \r\n" +
                    "                  ║          .║                 \r\n" +
                    "                  ║           ║                 \r\n" +
                    "                  ║          .║                 \r\n" +
                    "                  ║           ║                 \r\n" +
                    "                  ║          .║                 \r\n" +
                    "                  ║           ║                 \r\n" +
                    "                  ║          .║                 \r\n" +
                    "                  ║           ║                 \r\n" +
                    "                  ║          .║                 \r\n" +
                    "¶                 ║           ║                ¶\r\n";
            }
        }

        /// <summary>
        /// The first eight rows repeat the alternating-dot shaft of CAVERNDOWNWARDS_0_15. From the
        /// ninth row the walls switch from ║ to │, and a ledge cuts in from the left wall: a ▲ run
        /// above it, ► glyphs on its right end, and a ▼ run below its lower edge.
        /// </summary>
        public string CAVERNDOWNWARDS_0_16
        {
            get
            {
                return "\r\n" +
                    "¶                 ║          .║                ¶\r\n" +
                    "                  ║           ║                 \r\n" +
                    "                  ║          .║                 \r\n" +
                    "                  ║           ║                 \r\n" +
                    "                  ║          .║                 \r\n" +
                    "                  ║           ║                 \r\n" +
                    "                  ║          .║                 \r\n" +
                    "                  ║           ║                 \r\n" +
                    "                  │▲▲▲▲▲▲▲   .│                 \r\n" +
                    "                  └───────┐►  │                 \r\n" +
                    "                          │► .│                 \r\n" +
                    "                  ┌───────┘►  │                 \r\n" +
                    "                  │▼▼▼▼▼▼▼▼  .│                 \r\n" +
                    "¶                 │           │                ¶\r\n";
            }
        }

        /// <summary>
        /// Its first row keeps the │ walls of the previous template's last row in the same columns.
        /// Further down, the left wall steps left through ┌┘ corners, widening the space. Pairs of
        /// dots (". .") form a diagonal across it, a ░ triangle grows one cell per row from the
        /// eighth row, and ◄ sits inside the right wall on the last two rows.
        /// </summary>
        public string CAVERNDOWNWARDS_0_17
        {
            get
            {
                return "\r\n" +
                    "¶                 │        . .│                ¶\r\n" +
                    "                 ┌┘           │                 \r\n" +
                    "                ┌┘        . . │                 \r\n" +
                    "                │             │                 \r\n" +
                    "                │       . .   │                 \r\n" +
                    "             ┌──┘             │                 \r\n" +
                    "             │         . .    │                 \r\n" +
                    "             │             ░  │                 \r\n" +
                    "             │       . .  ░░  │                 \r\n" +
                    "             │           ░░░  │                 \r\n" +
                    "        ┌────┘     . .  ░░░░  │                 \r\n" +
                    "        │              ░░░░░  │                 \r\n" +
                    "        │       . .   ░░░░░░ ◄│                 \r\n" +
                    "¶       │            ░░░░░░░ ◄│                ¶\r\n";
            }
        }

        /// <summary>
        /// Carries on the ░ block and the ◄ column against the inner right wall from
        /// CAVERNDOWNWARDS_0_17, then closes them with a ▲ run and a ┌┬┬┐ grid. A separate
        /// double-line structure fills the right side, and its ║ pair in the last row matches the
        /// first row of CAVERNDOWNWARDS_0_19. A single $ is on the twelfth row, just inside the
        /// lower left wall.
        /// </summary>
        public string CAVERNDOWNWARDS_0_18
        {
            get
            {
                return "\r\n" +
                    "¶       │     .  .  ░░░░░░░░ ◄│  ╔═════════╦╗  ¶\r\n" +
                    "        │          ░░░░░░░░░ ◄│╔╦╝         ╚╩╗  \r\n" +
                    "        │   .  .   ░░░░░░░░░ ◄│╠╣            ║  \r\n" +
                    "        │          ░░░░░░░░░ ◄│╠╣            ║  \r\n" +
                    "        │   .      ▲▲▲▲▲▲▲▲▲▲▲│╠╣            ║  \r\n" +
                    "        │ .       ┌┬┬┬┬┬┬┬┬┬┬┬┘╠╣            ║  \r\n" +
                    "        │.        ├┼┼┼┼┼┼┼┼┼┼┤╔╬╣            ║  \r\n" +
                    "        │ .       └┴┴┴┴┴┴┴┴┴┴┘╚╩╝      ▲▲    ║  \r\n" +
                    "     ┌──┘.                            ╔╦╗►   ║  \r\n" +
                    "     │                                ╠╬╣►   ║  \r\n" +
                    "     │                              ╔╦╬╬╣►   ║  \r\n" +
                    "     │ $                            ╠╬╬╬╣►   ║  \r\n" +
                    "     └──────────────────────════════╩╩╩╩╣    ║  \r\n" +
                    "¶                                       ║    ║ ¶\r\n";
            }
        }

        /// <summary>
        /// The slanted ╔╝ enclosure on the left holds three rows of eight spaced dots, each row
        /// starting one column further left than the one above. Inside the right shaft the dots
        /// grow from single ones to "..." and then trail off diagonally down and left.
        /// </summary>
        public string CAVERNDOWNWARDS_0_19
        {
            get
            {
                return "\r\n" +
                    "¶                                       ║   .║ ¶\r\n" +
                    "                                        ║    ║  \r\n" +
                    "                                        ║   .║  \r\n" +
                    "                                        ║    ║  \r\n" +
                    "                                        ║   .║  \r\n" +
                    "                                        ║    ║  \r\n" +
                    "            ╔════════════════╗         ╔╝   .║  \r\n" +
                    "           ╔╝                ║       ╔═╝     ║  \r\n" +
                    "          ╔╝                 ║       ║      .║  \r\n" +
                    "         ╔╝                  ║       ║     ..║  \r\n" +
                    "        ╔╝  . . . . . . . .  ║       ║    ...║  \r\n" +
                    "       ╔╝  . . . . . . . .   ║   ╔═══╝  ...  ║  \r\n" +
                    "     ╔═╝  . . . . . . . .    ║   ║     ..    ║  \r\n" +
                    "¶    ║                       ╚═══╝    ..     ║ ¶\r\n";
            }
        }

        /// <summary>
        /// A ╔╦╗ column has ◄ on its left from the second to the ninth row and ► on its right from
        /// the second to the eighth row. On the ninth row ► gives way to a long ▲ run. "---" marks
        /// the left wall on the eleventh row, and the last two rows are ░ almost wall to wall.
        /// </summary>
        public string CAVERNDOWNWARDS_0_20
        {
            get
            {
                return "\r\n" +
                    "¶    ║           ▲▲▲              ░░░░░░░░░░░║ ¶\r\n" +
                    "     ║          ◄╔╦╗► ░░░░░░░░░░░░░░░░░░░░░░░║  \r\n" +
                    "     ║          ◄╠╬╣►                        ║  \r\n" +
                    "     ║          ◄╠╬╣►                        ║  \r\n" +
                    "     ║          ◄╠╬╣►                        ║  \r\n" +
                    "     ║ .        ◄╠╬╣►                        ║  \r\n" +
                    "     ║  .       ◄╠╬╣►                        ║  \r\n" +
                    "     ║   .      ◄╠╬╣►                        ║  \r\n" +
                    "     ║    .     ◄╠╬╣▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲║  \r\n" +
                    "     ║     .     ╚╩╩═════════════════════╦╦╦╦╣  \r\n" +
                    "     ║---   .                            ╚╩╩╩╣  \r\n" +
                    "     ║       .                               ║  \r\n" +
                    "     ║   ░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░║  \r\n" +
                    "¶    ║   ░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░║ ¶\r\n";
            }
        }

        /// <summary>
        /// Built from two near-mirrored bands. In each, a ▲ run sits over a horizontal wall pair
        /// and a ▼ run sits under it, with an opening flanked by ► and ◄. The dots inside the
        /// openings alternate between ". ." and a single centred ".".
        /// </summary>
        public string CAVERNDOWNWARDS_0_21
        {
            get
            {
                return "\r\n" +
                    "¶    ║▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲    .   ▲▲▲▲▲║ ¶\r\n" +
                    "     ╚═════════════════════════╗►  . . ◄╔════╝  \r\n" +
                    "                               ║►   .  ◄║       \r\n" +
                    "     ╔═════════════════════════╝►  . . ◄╚════╗  \r\n" +
                    "     ║▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼    .   ▼▼▼▼▼║  \r\n" +
                    "     │░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░     │  \r\n" +
                    "     │░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░  ┌──┘  \r\n" +
                    "     │                                    │     \r\n" +
                    "     │▲▲▲▲▲▲▲▲▲▲    .    ▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲│     \r\n" +
                    "     └─────────┐►  . .  ◄┌────────────────┘     \r\n" +
                    "               │►   .   ◄│                      \r\n" +
                    "        ┌──────┘►  . .  ◄└────────────────┐     \r\n" +
                    "        │▼▼▼▼▼▼     .     ▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼│     \r\n" +
                    "¶       │                                 │    ¶\r\n";
            }
        }

        /// <summary>
        /// Starts a long corridor that continues in CAVERNDOWNWARDS_0_23 and CAVERNDOWNWARDS_0_24.
        /// Most rows have ► inside the left │ wall and ◄ inside the right one. A single . appears
        /// every other row, moving one column right each time. The first row has no ► and the third
        /// row has no ◄.
        /// </summary>
        public string CAVERNDOWNWARDS_0_22
        {
            get
            {
                return "\r\n" +
                    "¶       │                                ◄│    ¶\r\n" +
                    "        │►                               ◄│     \r\n" +
                    "        │►                                │     \r\n" +
                    "        │►           .                   ┌┘     \r\n" +
                    "        │►                              ◄│      \r\n" +
                    "        │             .                 ◄│      \r\n" +
                    "        └┐                              ◄│      \r\n" +
                    "         │►            .                ◄│      \r\n" +
                    "         │►                             ◄│      \r\n" +
                    "         │►             .               ◄│      \r\n" +
                    "         │►                             ◄│      \r\n" +
                    "         │►             .               ◄│      \r\n" +
                    "         │►                             ◄│      \r\n" +
                    "¶        │►             .               ◄│     ¶\r\n";
            }
        }

        /// <summary>
        /// Keeps the ► and ◄ wall columns and the every-other-row dots of CAVERNDOWNWARDS_0_22.
        /// Midway, the right wall steps left via ┌┘ corners topped with ▲, and the left wall steps
        /// right with a ▲ cap at the bend, so the two wall columns keep their arrow glyphs through
        /// the jog.
        /// </summary>
        public string CAVERNDOWNWARDS_0_23
        {
            get
            {
                return "\r\n" +
                    "¶        │►                             ◄│     ¶\r\n" +
                    "         │►             .               ◄│      \r\n" +
                    "         │►                             ◄│      \r\n" +
                    "         │►             .               ▲│      \r\n" +
                    "         │►                            ▲┌┘      \r\n" +
                    "         │►             .             ◄┌┘       \r\n" +
                    "         │▲                           ◄│        \r\n" +
                    "         └┐►            .             ◄│        \r\n" +
                    "          │►                          ◄│        \r\n" +
                    "          │►            .             ◄│        \r\n" +
                    "          │►                          ◄│        \r\n" +
                    "          │►            .             ◄│        \r\n" +
                    "          │►                          ◄│        \r\n" +
                    "¶         │►            .             ◄│       ¶\r\n";
            }
        }

        /// <summary>
        /// A single $ sits on the second row between two ╔╗ posts, above a ╠╩══╩╣ frame whose ▼
        /// glyphs narrow below it like a funnel, down to two on the eighth row. From the ninth row
        /// on, irregular ░ clusters fill the corridor between the ► and ◄ wall columns.
        /// </summary>
        public string CAVERNDOWNWARDS_0_24
        {
            get
            {
                return "\r\n" +
                    "¶         │►                          ◄│       ¶\r\n" +
                    "          │►        ╔╗  $   ╔╗        ◄│        \r\n" +
                    "          │►       ◄╠╩══════╩╣►       ◄│        \r\n" +
                    "          │►       ◄║─┬┬┬┬┬┬─║►       ◄│        \r\n" +
                    "          │►       ◄╚═└┼┼┼┼┘═╝►       ◄│        \r\n" +
                    "          │►        ▼▼▼└┼┼┘▼▼▼        ◄│        \r\n" +
                    "          │►           ▼└┘▼           ◄│        \r\n" +
                    "          │►            ▼▼            ◄│        \r\n" +
                    "          │►     ░            ░  ░    ◄│        \r\n" +
                    "          │►  ░░░   ░     ░ ░ ░       ◄│        \r\n" +
                    "          │►     ░░░░░░ ░ ░░░░ ░  ░   ◄│        \r\n" +
                    "          │►    ░░░ ░ ░░░░ ░░░ ░░     ◄│        \r\n" +
                    "          │►   ░ ░░░░░░░░░   ░  ░ ░ ░ ◄│        \r\n" +
                    "¶         │►  ░   ░   ░░░░░░░  ░░░ ░  ◄│       ¶\r\n";
            }
        }

        /// <summary>
        /// Continues the irregular ░ clusters of CAVERNDOWNWARDS_0_24 inside the same ► and ◄ wall
        /// columns. A . is set inside the clusters on the eighth, tenth and twelfth rows, and a
        /// lone . sits centred on the last row, where the ░ has ended.
        /// </summary>
        public string CAVERNDOWNWARDS_0_25
        {
            get
            {
                return "\r\n" +
                    "¶         │►    ░       ░      ░░  ░  ◄│       ¶\r\n" +
                    "          │►  ░░░░░░░ ░ ░░░░   ░      ◄│        \r\n" +
                    "          │►    ░░░  ░░ ░░░░ ░░ ░  ░  ◄│        \r\n" +
                    "          │►   ░░░░░      ░░░░  ░░    ◄│        \r\n" +
                    "          │►    ░░  ░ ░░░░░░░   ░  ░  ◄│        \r\n" +
                    "          │►   ░ ░░░░  ░░░   ░     ░  ◄│        \r\n" +
                    "          │►  ░    ░░ ░░░░░ ░ ░ ░░    ◄│        \r\n" +
                    "          │►      ░░░ ░░.░░        ░  ◄│        \r\n" +
                    "          │►      ░   ░░░░░░ ░░░      ◄│        \r\n" +
                    "          │►       ░  ░░.░░  ░        ◄│        \r\n" +
                    "          │►         ░ ░░░░░░░        ◄│        \r\n" +
                    "          │►         ░ ░.░ ░ ░        ◄│        \r\n" +
                    "          │►            ░░            ◄│        \r\n" +
                    "¶         │►            .             ◄│       ¶\r\n";
            }
        }

        /// <summary>
        /// The first row caps both wall columns of the corridor above with ▲ runs that leave a gap
        /// in the middle. Below, a ░ wedge narrows row by row above a ▲ ledge. Its last row, "¶
        /// ║.    ◄║", uses the same wall columns as the first row of CAVERNDOWNWARDS_0_27.
        /// </summary>
        public string CAVERNDOWNWARDS_0_26
        {
            get
            {
                return "\r\n" +
                    "¶         │▲▲▲▲▲▲▲▲▲▲▲       ▲▲▲▲▲▲▲▲▲▲│       ¶\r\n" +
                    "          └──────────┐►     ◄┌─────────┘        \r\n" +
                    "                     │►     ◄│                  \r\n" +
                    "                     │►     ◄│                  \r\n" +
                    "    ╔══════════──────┘►     ◄│                  \r\n" +
                    "    ║  ░░░░░░░░░░░░         ◄│                  \r\n" +
                    "    ║   ░░░░░░░░░░          ◄│                  \r\n" +
                    "    ║    ░░░░░░░░           ◄│                  \r\n" +
                    "    ║     ▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲│                  \r\n" +
                    "    ║.    ◄╔════─────────────┘                  \r\n" +
                    "    ║     ◄║                                    \r\n" +
                    "    ║.    ◄║                                    \r\n" +
                    "    ║     ◄║                                    \r\n" +
                    "¶   ║.    ◄║                                   ¶\r\n";
            }
        }

        /// <summary>
        /// Rows one to thirteen keep ◄ against the inner ║, and the fourteenth row has no ◄. A .
        /// sits inside the left wall only on rows two, four, six and eight, so the dotted pattern
        /// from the previous template stops partway down.
        /// </summary>
        public string CAVERNDOWNWARDS_0_27
        {
            get
            {
                return "\r\n" +
                    "¶   ║     ◄║                                   ¶\r\n" +
                    "    ║.    ◄║                                    \r\n" +
                    "    ║     ◄║                                    \r\n" +
                    "    ║.    ◄║                                    \r\n" +
                    "    ║     ◄║                                    \r\n" +
                    "    ║.    ◄║                                    \r\n" +
                    "    ║     ◄║                                    \r\n" +
                    "    ║.    ◄║                                    \r\n" +
                    "    ║     ◄║                                    \r\n" +
                    "    ║     ◄║                                    \r\n" +
                    "    ║     ◄║                                    \r\n" +
                    "    ║     ◄║                                    \r\n" +
                    "    ║     ◄║                                    \r\n" +
                    "¶   ║      ║                                   ¶\r\n";
            }
        }

        /// <summary>
        /// Its │ walls in the first row occupy the columns of the ║ walls in the last row of
        /// CAVERNDOWNWARDS_0_27; only the line style changes. One ♣ stands above a ╔═════╗ block
        /// near the right, and the last row is empty between its two ¶ characters.
        /// </summary>
        public string CAVERNDOWNWARDS_0_28
        {
            get
            {
                // As in CAVERNDOWNWARDS_0_10, "\\" draws one backslash and "\\\\" draws two, so
                // "//║     ║\\\\" draws as //║     ║\\ with the slashes mirrored on both sides of
                // the block.
                return "\r\n" +
                    "¶   │      │                                   ¶\r\n" +
                    "    │      │                                    \r\n" +
                    "    │      │                                    \r\n" +
                    "    │      │                 ┌─────────┐        \r\n" +
                    "    │      │               ┌─┘         └─┐      \r\n" +
                    "    │      └───────────────┘             └─┐    \r\n" +
                    "    │                                      │    \r\n" +
                    "    │                                      │    \r\n" +
                    "    │                                      │    \r\n" +
                    "    │                             ♣        │    \r\n" +
                    "    │                         /╔═════╗\\    │    \r\n" +
                    "    │                        //║     ║\\\\   │    \r\n" +
                    "    └─────────────────────────═╝     ╚═────┘    \r\n" +
                    "¶                                              ¶\r\n";
            }
        }

        /// <summary>
        /// Scatters # characters across the open area. A * sits inside the small enclosure on the
        /// left, "---" hangs from its lower wall, and the bottom corridor holds one $ and ". . .".
        /// Both the first and the last row have ¶ at each end.
        /// </summary>
        public string CAVERNRACE1_0_0
        {
            get
            {
                return "\r\n" +
                    "¶                                              ¶\r\n" +
                    "    ╔════╗ #                                    \r\n" +
                    "    ║    ╚╗                           #         \r\n" +
                    "  ╔═╝     ╚╗              #                     \r\n" +
                    "  ║*       ║                                    \r\n" +
                    "  ╚══╗---  ║ ╔═══╗       #                      \r\n" +
                    "     ║     ╚═╝   ║                    #         \r\n" +
                    "  #  ║           ║                              \r\n" +
                    "    ╔╝           ║                              \r\n" +
                    "    ║            ╚═══───────────────────────────\r\n" +
                    "    ║        $        . . .                     \r\n" +
                    "    ╚════════════════───────────────────────────\r\n" +
                    "                                                \r\n" +
                    "¶                      #                       ¶\r\n";
            }
        }

        /// <summary>
        /// Rows one, three, four, seven, nine, thirteen and fourteen are identical to the same rows
        /// of CAVERNRACE1_0_0. The sixth row differs only by losing "---". The remaining rows are
        /// blank or hold only a #, so this template has none of the *, $ or ". . ." found in
        /// CAVERNRACE1_0_0.
        /// </summary>
        public string CAVERNRACE1_0_1
        {
            get
            {
                return "\r\n" +
                    "¶                                              ¶\r\n" +
                    "                                                \r\n" +
                    "    ║    ╚╗                           #         \r\n" +
                    "  ╔═╝     ╚╗              #                     \r\n" +
                    "                                                \r\n" +
                    "  ╚══╗     ║ ╔═══╗       #                      \r\n" +
                    "     ║     ╚═╝   ║                    #         \r\n" +
                    "                                                \r\n" +
                    "    ╔╝           ║                              \r\n" +
                    "                                                \r\n" +
                    "    ║                                      #    \r\n" +
                    "                                                \r\n" +
                    "                                                \r\n" +
                    "¶                      #                       ¶\r\n";
            }
        }

        /// <summary>
        /// The bottom two rows end in ▓║ and ║▓ pairs facing each other across a gap. A narrow
        /// ┌───═╗ enclosure with # inside it stands beneath a "..." marker, and the long ─ and ═
        /// lines at the left and top edges run right to the border.
        /// </summary>
        public string CAVERNRACE1_1_0
        {
            get
            {
                return "\r\n" +
                    "¶              ┌────────────┐                  ¶\r\n" +
                    "               │            └─══════════════════\r\n" +
                    "               │                                \r\n" +
                    "     #         │                                \r\n" +
                    "               │            ...                 \r\n" +
                    "               │      ┌───────═╗                \r\n" +
                    "          #    │      │        ║                \r\n" +
                    "               │      │ #      ║                \r\n" +
                    "               │      │ #      ║                \r\n" +
                    "───────────────┘      │        ║                \r\n" +
                    "                      │   #    ║                \r\n" +
                    "──────────────────────┘        ║        ╔═╗     \r\n" +
                    "                #             ▓║        ║▓╚═════\r\n" +
                    "¶                             ▓║        ║▓     ¶\r\n";
            }
        }

        /// <summary>
        /// The twelfth row has a ▲ run inside a trough between two │ walls, and "----" segments
        /// extend from the tops of the small │#│ columns. A ▓ on the last row sits beside a │ wall,
        /// near a ▓ inside the ║ structure at the right.
        /// </summary>
        public string CAVERNRACE1_2_0
        {
            get
            {
                return "\r\n" +
                    "¶                     #              #         ¶\r\n" +
                    "═════─┐  ┌─═════════════════════════════════════\r\n" +
                    "      │# │                                      \r\n" +
                    "      │# │                                      \r\n" +
                    "      │# │.          ...                        \r\n" +
                    "      │# │.      ┌─┐----                        \r\n" +
                    "      │  │.      │#│                            \r\n" +
                    "      └──┘       │#│                  ..        \r\n" +
                    "                 │#│        ----┌─────┐-        \r\n" +
                    "                 │ │            │#    │         \r\n" +
                    "                 │ │            │#    │         \r\n" +
                    "       . . .     │ │▲▲▲▲▲▲▲▲▲▲▲▲│     │    ╔═╗  \r\n" +
                    "════════════════─┘ └─══════════─┘     │    ║ ╚══\r\n" +
                    "¶              #        #            ▓│    ║▓  ¶\r\n";
            }
        }

        /// <summary>
        /// Its first row ends in "#¶", with the # directly before the closing ¶. A ▼ edge runs
        /// diagonally, one column right per row, from the fifth row to a ▼▼▼▼▼▼ run on the eighth.
        /// On the left, "/-------" starts a fan of forward slashes (these need no escape) that ends
        /// in a ▲ run on the twelfth row.
        /// </summary>
        public string CAVERNRACE1_3_0
        {
            get
            {
                return "\r\n" +
                    "¶         #                  #                #¶\r\n" +
                    "════════════════────┐#   ┌─═╗           ╔═══════\r\n" +
                    "                    └──┐ │  ║          ╔╝       \r\n" +
                    "                      .│ │  ╚╗     #   ║        \r\n" +
                    "                      .└─┘  ▼╚╗        ║        \r\n" +
                    "                      .      ▼╚╗       │        \r\n" +
                    "                      .       ▼╚════─┐ │        \r\n" +
                    "                               ▼▼▼▼▼▼│ │      ╔═\r\n" +
                    "       ....                          └─┘      ║ \r\n" +
                    "     /-------                                 ║ \r\n" +
                    "    ////                                      ║ \r\n" +
                    "   /////▲▲▲▲▲▲▲▲▲▲▲▲        . . . .          ╔╝ \r\n" +
                    "═════════════════════════════════════════════╝  \r\n" +
                    "¶            #                      #          ¶\r\n";
            }
        }

        /// <summary>
        /// A ┌─┐ column topped by ▲▲▲ has ◄ and ► on its sides from the eighth to the eleventh row,
        /// and ▲ runs line the floor on both sides of it. "/┌─┐---" and the slash fan to its left
        /// use plain forward slashes, so each source character is one drawn cell.
        /// </summary>
        public string CAVERNRACE1_4_0
        {
            get
            {
                return "\r\n" +
                    "¶  ┌───┐          #   ┌───────────┐           #¶\r\n" +
                    "══─┘   └──══─┬─┬─═══──┘           └──═══════════\r\n" +
                    "             │ │                                \r\n" +
                    "             │ │                                \r\n" +
                    "               │                                \r\n" +
                    "               │                                \r\n" +
                    "                           ▲▲▲                  \r\n" +
                    "═╗                        ◄┌─┐►                 \r\n" +
                    " ║               ...      ◄│#│►                 \r\n" +
                    " │             /┌─┐---    ◄│ │►    --┌──┐       \r\n" +
                    " └─┐          //│ │       ◄│ │►      │  │       \r\n" +
                    "   │         ///│#│▲▲▲▲▲▲▲▲│ │▲▲▲▲▲▲▲│  │       \r\n" +
                    "   └─══════════─┘ └─══════─┘ └─═════─┘ #└─══════\r\n" +
                    "¶                                              ¶\r\n";
            }
        }

        /// <summary>
        /// The first and last rows have ¶ only at their left end. Dots form a column in the middle,
        /// alternating ". . .", ". ." and "." patterns from the third row to the eleventh. ▓ glyphs
        /// stand inside the │ and ║ walls on the last two rows, and the last row ends in ▓▓▲.
        /// </summary>
        public string CAVERNRACE1_5_0
        {
            get
            {
                return "\r\n" +
                    "¶                                  ┌────────────\r\n" +
                    "══════════════════════════════════─┘            \r\n" +
                    "               . . .                            \r\n" +
                    "                . .                             \r\n" +
                    "                 .                              \r\n" +
                    "                . .                             \r\n" +
                    "                 .                        ░░░░..\r\n" +
                    "                . .                         ┌─┐-\r\n" +
                    "                 .                          │ │ \r\n" +
                    "                . .                         │ │ \r\n" +
                    "   /╔═════╗      .                          │ │ \r\n" +
                    "  //║     ║              ┌─┐-------         │ │ \r\n" +
                    "════╝    ▓║              │▓│                │▓│ \r\n" +
                    "¶        ▓║              │▓│                │▓▓▲\r\n";
            }
        }

        /// <summary>
        /// No ¶ appears anywhere in this template. Around a small ┌┘ pillar, ▼ and ◄ glyphs sit on
        /// its left side and ► on its right. The last row is a ▲ run broken only by "▓  ▓" under
        /// the ┌──┐ column.
        /// </summary>
        public string CAVERNRACE1_6_0
        {
            get
            {
                return "\r\n" +
                    "──────────────┐                  ┌──────────────\r\n" +
                    "              └┐  ┌─════════════─┘              \r\n" +
                    "              ▼│ ┌┘                             \r\n" +
                    "              ◄│ │▼                             \r\n" +
                    "              ◄│ │►                       ░░░░░░\r\n" +
                    "              ◄└─┘►                             \r\n" +
                    "               ▼▼▼                              \r\n" +
                    "--------                                        \r\n" +
                    "                                                \r\n" +
                    "                                   /---         \r\n" +
                    "          ░░░░░░░░░░░░░░...       ///           \r\n" +
                    "                      ┌──┐-------──/            \r\n" +
                    "                      │  │                      \r\n" +
                    "▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▓  ▓▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲\r\n";
            }
        }

        /// <summary>
        /// Its only ¶ is at the end of the last row. A ▼ run and a ► column line the inside of the
        /// ┌ wall on the upper right. The last row mixes ▲ runs with ▓ at the wall feet, including
        /// a ▓▓ pair.
        /// </summary>
        public string CAVERNRACE1_7_0
        {
            get
            {
                return "\r\n" +
                    "───┐          ┌─────────────────────────────────\r\n" +
                    "   │          │▼▼▼▼▼▼▼▼▼▼▼▼                     \r\n" +
                    "   │          │►                                \r\n" +
                    "   └────┐     │►                                \r\n" +
                    "░░░░░░░ │     │►                                \r\n" +
                    "   ┌──┐.│     │                                 \r\n" +
                    "   │  │.│     │                                 \r\n" +
                    "   │  │.│     │                                 \r\n" +
                    "   │  │.└─────┘   /┌────┐                       \r\n" +
                    "   │  │          /┌┘    │                       \r\n" +
                    "   │  └───────────┘     │                       \r\n" +
                    "   │                    │   ┌─┐--------         \r\n" +
                    "   │                    │   │▓│                 \r\n" +
                    "▲▲▲▓                    ▓▲▲▲▓▓│                ¶\r\n";
            }
        }

        /// <summary>
        /// ¶ appears at the end of the first row and at both ends of the last row. ▼ runs hang
        /// under the upper-left ceiling, with a single ◄ beside the ║ below them, and a ▲ run on
        /// the last row between two ▓ cells closes the gap between the ║ walls.
        /// </summary>
        public string CAVERNRACE1_8_0
        {
            get
            {
                return "\r\n" +
                    "──────────┐                                    ¶\r\n" +
                    "▼▼▼▼▼▼▼▼▼▼└─═╗        ┌─────────────────┐       \r\n" +
                    "          ▼▼▼║       ┌┘                 │       \r\n" +
                    "            ◄║       │                  └┐      \r\n" +
                    "             ╚══════─┘                   └─═════\r\n" +
                    "                                                \r\n" +
                    "                                                \r\n" +
                    "                                                \r\n" +
                    "                                                \r\n" +
                    " ░░░░░░                                         \r\n" +
                    "      -------╔══════════╗                /╔═════\r\n" +
                    "             ║          ║       ╔═════════╝     \r\n" +
                    "             ║▓         ║       ║               \r\n" +
                    "¶            ║▓         ▓▲▲▲▲▲▲▲▓              ¶\r\n";
            }
        }

        /// <summary>
        /// ¶ appears only at the start of the first and last rows. ▼ runs hang under both ceilings,
        /// with a ░ row under the right one. A $ is on the tenth row at the left, and the last row
        /// has a ▼▼▼▼▼▼▼ stretch between its ▲ runs.
        /// </summary>
        public string CAVERNRACE1_9_0
        {
            get
            {
                return "\r\n" +
                    "¶   ╔══════════════════╗ ╔══════════════════════\r\n" +
                    "   ╔╝▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼║ ║▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼\r\n" +
                    "  ╔╝                   ║ ║░░░░░░░░░░░░░░░░░░░░░░\r\n" +
                    " ╔╝                    ║ ║                      \r\n" +
                    "═╝                     ╚═╝                      \r\n" +
                    "                                                \r\n" +
                    "                                                \r\n" +
                    "                                                \r\n" +
                    "                                                \r\n" +
                    "  $              ╔══════╗---                    \r\n" +
                    "════╗---         ║      ║                /┌─----\r\n" +
                    "    ║            ╚═╗  ╔═╝               //│     \r\n" +
                    "    ║              ║  ║             ──────┘     \r\n" +
                    "¶   ▓▲▲▲▲▲▲▲▲▲▲▲▲▲▲▓  ▓▲▲▲▲▲▲▲▲▲▲▲▲▲▼▼▼▼▼▼▼▲▲▲▲▲\r\n";
            }
        }

        /// <summary>
        /// The first three rows are unbroken full-width bands of ═, ▼ and ░, in that order. No ¶
        /// appears. The slash fan above "┌─┬────┘" uses only forward slashes, and the last row is ▲
        /// runs that stop at ▓ cells on either side of the opening.
        /// </summary>
        public string CAVERNRACE1_10_0
        {
            get
            {
                return "\r\n" +
                    "════════════════════════════════════════════════\r\n" +
                    "▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼\r\n" +
                    "░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░░\r\n" +
                    "                                                \r\n" +
                    "                                                \r\n" +
                    "                                                \r\n" +
                    "                                                \r\n" +
                    "                               /┌─-------       \r\n" +
                    "                       //┌─┬────┘               \r\n" +
                    "                      ///│ │                    \r\n" +
                    "-----                ////│ │                    \r\n" +
                    "          -----┌─────────┘ │                    \r\n" +
                    "               │           │                    \r\n" +
                    "▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▓           ▓▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲\r\n";
            }
        }

        /// <summary>
        /// Like CAVERNRACE1_10_0, the top starts with ═, ▼ and ░ rows, but here a ┬ pair drops a │
        /// │ column through them. ◄ and ► line that column, with a . on every other row to its
        /// left. On the right, a stepped ┌┘└┐ shape with ▲ and ◄ ► around it stands on the floor.
        /// </summary>
        public string CAVERNRACE1_11_0
        {
            get
            {
                return "\r\n" +
                    "══════════════─┬─┬──────══════════════════════════════\r\n" +
                    "▼▼▼▼▼▼▼▼▼▼▼▼▼▼▼│ │▼▼▼                           \r\n" +
                    "░░░░░░░░░░░░░░░│ │►                             \r\n" +
                    "               │ │►                             \r\n" +
                    "              .  │►                             \r\n" +
                    "                ◄│►                             \r\n" +
                    "              . ◄│►                             \r\n" +
                    "                ◄│►                   ┌─┐       \r\n" +
                    "              . ◄│►                  ◄│ │►      \r\n" +
                    "                ◄│►                  ▲│ │▲      \r\n" +
                    "              .  ▼                  ▲┌┘ └┐▲    ░\r\n" +
                    "           ┌─┐          /┌─┐-----  ◄┌┘   └┐►    \r\n" +
                    "           │ │         //│ │       ◄│     │►    \r\n" +
                    "▲▲▲▲▲▲▲▲▲▲▲▓ └───────────┘ ▓▲▲▲▲▲▲▲▲▓     ▓▲▲▲▲▲\r\n";
            }
        }

        /// <summary>
        /// ¶ appears only at the end of the first row. A $ is on the eleventh row, between ░ bands.
        /// ▲▲▲▲ caps a ◄╔══╗► post, and a ▲ at the left of the twelfth row breaks the ◄ column
        /// there.
        /// </summary>
        public string CAVERNRACE1_12_0
        {
            get
            {
                return "\r\n" +
                    "════════════════╗                              ¶\r\n" +
                    "           ▼▼▼▼▼║         ╔═════════════╗       \r\n" +
                    "               ◄║        ╔╝             ╚╗      \r\n" +
                    "               ◄║       ╔╝               ╚╗     \r\n" +
                    "               ◄║      ╔╝                 ╚╗    \r\n" +
                    "               ◄╚══════╝                   ╚════\r\n" +
                    "                                                \r\n" +
                    "                                                \r\n" +
                    "                               ▲▲▲▲             \r\n" +
                    "                              ◄╔══╗►            \r\n" +
                    "░░░░░░░░░░░           $       ◄║  ║►  ░░░░░░░░░░\r\n" +
                    "          -----╔════════════╗ ▲║  ║►            \r\n" +
                    "               ║            ╚══╝  ║►            \r\n" +
                    "▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▓                  ▓▲▲▲▲▲▲▲▲▲▲▲▲▲\r\n";
            }
        }

        /// <summary>
        /// ¶ appears only at the start of the first row. Parallel slash columns ("///" and "//")
        /// run diagonally down to the last row, where a ◄ cell and "──────────//" sit inside the ▲
        /// floor run.
        /// </summary>
        public string CAVERNRACE1_13_0
        {
            get
            {
                return "\r\n" +
                    "¶          ╔════════════════════════════════════\r\n" +
                    "           ║                                    \r\n" +
                    "           ║                                    \r\n" +
                    "           ║                                    \r\n" +
                    "           ║                                    \r\n" +
                    "═══════════╝                                    \r\n" +
                    "                                                \r\n" +
                    "                                ░░░░░░░░░░░░    \r\n" +
                    "                                                \r\n" +
                    "                /-----//                        \r\n" +
                    "               ///    //───────────          ---\r\n" +
                    "              ///    //                         \r\n" +
                    "░░░░░░░░░░   ///    //                          \r\n" +
                    "▲▲▲▲▲▲▲▲◄──────────//▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲\r\n";
            }
        }

        /// <summary>
        /// The literal "\\\\\\" draws three backslashes, and "▲▲▲▲▲▲▲\\─" draws as ▲▲▲▲▲▲▲\─, so
        /// the rows that contain backslashes are longer in the source than on screen. No ¶ appears,
        /// and the last row's ▲ runs end at ▓ cells beside two openings.
        /// </summary>
        public string CAVERNRACE1_14_0
        {
            get
            {
                return "\r\n" +
                    "═══════════════════════╗          ╔═════════════\r\n" +
                    "                       ║        ╔═╝             \r\n" +
                    "                       ╚╗      ╔╝               \r\n" +
                    "                        ║      ║                \r\n" +
                    "                        ║     ╔╝                \r\n" +
                    "                        ╚═════╝                 \r\n" +
                    "                     ░░░░░░░░░░░░░░░░           \r\n" +
                    "                                                \r\n" +
                    "                                   ┌────┐-------\r\n" +
                    "                                   │    │       \r\n" +
                    "-------                            │    │       \r\n" +
                    "     \\\\\\        /┌─┐-------        │    │       \r\n" +
                    "      \\\\\\      //│ │               │    │       \r\n" +
                    "▲▲▲▲▲▲▲\\─────────┘ ▓▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▓    ▓▲▲▲▲▲▲▲\r\n";
            }
        }

        /// <summary>
        /// Mostly open space. ░ patches are set at three heights, and "/┌─┐-------" tops a │ │
        /// column. The ┌────────────┘ │ step forms a raised block whose edges meet the ▲ floor run
        /// at two ▓ cells. No ¶ appears.
        /// </summary>
        public string CAVERNRACE1_15_0
        {
            get
            {
                return "\r\n" +
                    "════════════════════════════════════════════════\r\n" +
                    "                                                \r\n" +
                    "                                                \r\n" +
                    "                                 ░░░░░░░░       \r\n" +
                    "                                                \r\n" +
                    "                                          ░░░░░ \r\n" +
                    "        ░░░░░                                   \r\n" +
                    "                                                \r\n" +
                    "                        /┌─┐-------             \r\n" +
                    "                       //│ │                    \r\n" +
                    "                      ///│ │                    \r\n" +
                    "            ┌────────────┘ │                    \r\n" +
                    "            │              │                    \r\n" +
                    "▲▲▲▲▲▲▲▲▲▲▲▲▓              ▓▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲\r\n";
            }
        }

        /// <summary>
        /// A │ │ shaft drops from a break in the ═ ceiling and stops after the eighth row. To its
        /// right, a ┌────┐ column carries a long "-" run with "//" and "/" just outside its wall.
        /// The last row places ► directly after the column's right wall, before the ▲ run. No ¶
        /// appears.
        /// </summary>
        public string CAVERNRACE1_16_0
        {
            get
            {
                return "\r\n" +
                    "═══════════─┐  ┌─═══════════════════════════════\r\n" +
                    "            │  │                                \r\n" +
                    "            │  │                                \r\n" +
                    "            │  │                                \r\n" +
                    "            │  │                                \r\n" +
                    "            │  │                                \r\n" +
                    "            │  │                                \r\n" +
                    "            │  │     ┌────┐                     \r\n" +
                    "            └──┘     │    │------------------   \r\n" +
                    "                     │    │//                   \r\n" +
                    "                     │    │/                    \r\n" +
                    "   ░░░░░░░░░░        │    │                     \r\n" +
                    "                     │    │                     \r\n" +
                    "▲▲▲▲▲▲▲▲▲▲▲▓─────────┘    │►▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲▲\r\n";
            }
        }
    }
}
