/*
 * Parses a line-based dialogue script into an ordered list of nodes and then walks through them.
 * The Dialogue constructor splits the text on newlines and drops anything after "--" on each line.
 * It cuts the lines into blocks at every line beginning with "=====" and builds one DialogueNode
 * per block. Each DialogueNode reads keyword-prefixed lines into its fields, and a LABEL line
 * registers the node in the parent's LABELS map, so all labels are known once construction ends.
 * GetNextNode then steps through NODES in order or jumps to a label, keeping its position in
 * currentNode.
 */
using StepBack.Assets;
using System;
using System.Collections.Generic;
using System.Linq;

namespace StepBack.ActionFactories.Microprograms
{
    public class Dialogue
    {
        /// <summary>
        /// Nodes in script order. The constructor always calls Block once more after the loop, so
        /// after construction this holds at least one node.
        /// </summary>
        public List<DialogueNode> NODES = null;
        /// <summary>
        /// Filled by DialogueNode constructors as LABEL lines are parsed; stays null when no node
        /// has a label. A repeated label name maps to the later node.
        /// </summary>
        public Dictionary<String, DialogueNode> LABELS = null;

        public Dialogue(String text)
        {
            var lst = new List<String>();
            var splt = text.Split(Environment.NewLine);
            foreach (var txt in splt)
            {
                var _txtline = txt;
                // Everything from the first "--" onward is dropped, e.g. "TEXT: Hi -- note" keeps
                // "TEXT: Hi ". The separator test below checks the raw line instead.
                var idx = txt.IndexOf("--");
                if (idx != -1) _txtline = txt.Substring(0, idx);

                // A separator closes the current block and starts a fresh list, so each node keeps
                // its own buffer. A script that starts with a separator yields an empty first
                // node.
                if (txt.StartsWith("====="))
                {
                    Block();
                    lst = new List<String>();
                }
                else
                {
                    lst.Add(_txtline);
                }
            }


            // Closes the trailing block; when the text ends with a separator, this produces an
            // empty last node.
            Block();


            // Local function that captures lst, so it builds a node from whichever block list is
            // current when it is called.
            void Block()
            {
                var node = new DialogueNode(this, lst);

                if (NODES == null) NODES = new List<DialogueNode>();
                NODES.Add(node);

            }
        }

        /// <summary>
        /// Null until the first GetNextNode call; after running past the end it stays on the last
        /// node.
        /// </summary>
        public DialogueNode currentNode = null;
        public DialogueNode GetNextNode(string GOTO = null)
        {

            // The first call always returns the first node and ignores GOTO. Later calls jump to
            // the labelled node when GOTO is given and otherwise advance by one index.
            if (currentNode == null) currentNode = NODES.First();
            else if (GOTO != null) currentNode = LABELS[GOTO];
            else
            {
                var idx = NODES.IndexOf(currentNode);
                idx++;
                // With nodes A, B and C and currentNode at C, idx becomes 3 and null is returned
                // without moving currentNode. Every later call without GOTO then also returns
                // null.
                if (idx >= NODES.Count())
                {
                    return null;
                }
                else currentNode = NODES[idx];
            }

            return currentNode;
        }
    }
    /// <summary>
    /// Holds the parsed fields of one script block. Single-value keys keep their last occurrence,
    /// and list keys collect their values in order.
    /// </summary>
    public class DialogueNode
    {
        public Dialogue parent = null;
        public String MUSIC = null;
        public String SFX = null;
        public String VOICE = null;
        public String BLOOP = null;
        public String TRIGGER = null;
        public String SPEAKER = null;
        public String SEAT1 = null;
        public String SEAT2 = null;
        public String EXPRESSION_SEAT1 = null;
        public String EXPRESSION_SEAT2 = null;
        public List<String> SET = null;
        public List<String> IF = null;
        public List<String> THEN = null;
        public List<String> TEXT = null;
        public int? WAIT = null;
        public List<String> CHOICE = null;
        public List<String> GOTO = null;
        public String RNDSTR = null;
        public String LABEL = null;

        /// <summary>
        /// The block's lines after comment stripping, kept as received.
        /// </summary>
        public List<String> buffer;
        public DialogueNode(Dialogue _parent, List<String> buffer)
        {
            parent = _parent;
            this.buffer = buffer;

            // Each line is matched by prefix in the order below, and the first match wins; lines
            // with no matching prefix are ignored. The value is the text after the first colon, up
            // to any second colon, trimmed: "SPEAKER: Ana " gives "Ana".
            foreach (var txt in this.buffer)
            {
                if (txt.StartsWith("MUSIC"))
                {
                    var q = txt.Split(':'); var opt = q[1].Trim();
                    MUSIC = opt;
                }
                else if (txt.StartsWith("SFX"))
                {
                    var q = txt.Split(':'); var opt = q[1].Trim();
                    SFX = opt;
                }
                else if (txt.StartsWith("VOICE"))
                {
                    var q = txt.Split(':'); var opt = q[1].Trim();
                    VOICE = opt;
                }
                else if (txt.StartsWith("BLOOP"))
                {
                    var q = txt.Split(':'); var opt = q[1].Trim();
                    BLOOP = opt;
                }
                else if (txt.StartsWith("TRIGGER"))
                {
                    var q = txt.Split(':'); var opt = q[1].Trim();
                    TRIGGER = opt;
                }
                else if (txt.StartsWith("SET"))
                {
                    var q = txt.Split(':'); var opt = q[1].Trim();
                    if (SET == null) SET = new List<string>();
                    SET.Add(opt);
                }
                else if (txt.StartsWith("SEAT1"))
                {
                    var q = txt.Split(':'); var opt = q[1].Trim();
                    SEAT1 = opt;
                }
                else if (txt.StartsWith("SEAT2"))
                {
                    var q = txt.Split(':'); var opt = q[1].Trim();
                    SEAT2 = opt;
                }
                else if (txt.StartsWith("SPEAKER"))
                {
                    var q = txt.Split(':'); var opt = q[1].Trim();
                    SPEAKER = opt;
                }
                else if (txt.StartsWith("EXPRESSION_SEAT1"))
                {
                    var q = txt.Split(':'); var opt = q[1].Trim();
                    EXPRESSION_SEAT1 = opt;
                }
                else if (txt.StartsWith("EXPRESSION_SEAT2"))
                {
                    var q = txt.Split(':'); var opt = q[1].Trim();
                    EXPRESSION_SEAT2 = opt;
                }
                else if (txt.StartsWith("TEXT"))
                {
                    var q = txt.Split(':'); var opt = q[1].Trim();
                    if (TEXT == null) TEXT = new List<string>();
                    TEXT.Add(opt);
                }
                else if (txt.StartsWith("IF"))
                {
                    var q = txt.Split(':'); var opt = q[1].Trim();
                    if (IF == null) IF = new List<string>();
                    IF.Add(opt);
                }
                else if (txt.StartsWith("ELSE"))
                {
                    // ELSE carries no value; a null entry in IF records its position among the
                    // conditions.
                    if (IF == null) IF = new List<string>();
                    IF.Add(null);
                }
                else if (txt.StartsWith("THEN"))
                {
                    var q = txt.Split(':'); var opt = q[1].Trim();
                    if (THEN == null) THEN = new List<string>();
                    THEN.Add(opt);
                }
                else if (txt.StartsWith("WAIT"))
                {
                    // A WAIT line with a colon stores the parsed integer, and a bare WAIT stores
                    // -1.
                    if (txt.Contains(':'))
                    {
                        var q = txt.Split(':'); var opt = q[1].Trim();
                        WAIT = Convert.ToInt32(opt);
                    }
                    else
                    {
                        WAIT = -1;
                    }
                }
                else if (txt.StartsWith("CHOICE"))
                {
                    var q = txt.Split(':'); var opt = q[1].Trim();
                    if (CHOICE == null) CHOICE = new List<string>();
                    CHOICE.Add(opt);
                }
                else if (txt.StartsWith("GOTO"))
                {
                    var q = txt.Split(':'); var opt = q[1].Trim();
                    if (GOTO == null) GOTO = new List<string>();
                    GOTO.Add(opt);
                }
                else if (txt.StartsWith("RNDSTR"))
                {
                    var q = txt.Split(':'); var opt = q[1].Trim();
                    RNDSTR = opt;
                }
                else if (txt.StartsWith("LABEL"))
                {
                    var q = txt.Split(':'); var opt = q[1].Trim();
                    LABEL = opt;

                    // Registration happens during parsing, so GetNextNode can reach a label as
                    // soon as the Dialogue constructor returns.
                    if (parent.LABELS == null) parent.LABELS = new Dictionary<string, DialogueNode>();
                    parent.LABELS[LABEL] = this;
                }
            }


        }

        /// <summary>
        /// Picks the display text by priority: TEXT lines first, then a string fetched by the
        /// RNDSTR key, then a fixed prompt when the node has choices, otherwise an empty string.
        /// </summary>
        internal string GetText()
        {
            String G = null;
            if (TEXT != null)
            {
                // Two TEXT lines "Hi" and "Bye" become "Hi", a newline, then "Bye".
                G = String.Join(Environment.NewLine, TEXT);
            }
            else if (RNDSTR != null)
            {
                G = StepBack.Assets.RNDSTR.GET(RNDSTR);
            }
            else if (G == null && CHOICE != null)
            {
                G = "Select a choice:";
            }
            else
            {
                G = String.Empty;
            }

            return G;
        }
    }
}
