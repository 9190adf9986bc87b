// Stand-in: no served package renders HTML in WinForms (HtmlRenderer.WinForms is not served), so
// this label shows the HTML's text without its tags, and its links as clickable links that raise
// LinkClicked with the link's href. Of the styles only the first text colour is used; images are
// not rendered.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TheArtOfDev.HtmlRenderer.Core.Entities;

namespace AlraVia.GUI.HtmlRenderer
{
    public class HtmlLabel : Control
    {
        private readonly System.Windows.Forms.LinkLabel label;
        private bool autoSize;

        public event EventHandler<HtmlImageLoadEventArgs> ImageLoad;

        public event EventHandler<HtmlLinkClickedEventArgs> LinkClicked;

        public HtmlLabel()
        {
            this.label = new System.Windows.Forms.LinkLabel();
            this.label.Dock = DockStyle.Fill;
            this.label.AutoSize = false;
            this.label.LinkColor = ColorTable.ColorFaceLinkDefault;
            this.label.ActiveLinkColor = ColorTable.ColorFaceLinkDefault;
            this.label.LinkBehavior = LinkBehavior.HoverUnderline;
            this.label.LinkClicked += this.label_LinkClicked;
            this.Controls.Add(this.label);
        }

        public string BaseStylesheet { get; set; }

        public bool IsContextMenuEnabled { get; set; }

        public bool IsSelectionEnabled { get; set; }

        public override bool AutoSize
        {
            get { return this.autoSize; }
            set
            {
                this.autoSize = value;
                this.fitSize();
            }
        }

        /// <summary>
        /// The HTML shown; the label keeps it as given and shows its text.
        /// </summary>
        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                this.showHtml(value ?? "");
            }
        }

        public override Font Font
        {
            get { return base.Font; }
            set
            {
                base.Font = value;
                this.label.Font = value;
                this.fitSize();
            }
        }

        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set
            {
                base.ForeColor = value;
                this.label.ForeColor = value;
            }
        }

        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                base.BackColor = value;
                this.label.BackColor = value;
            }
        }

        private static readonly Regex Tag = new Regex("<(/?)([a-zA-Z0-9]+)([^>]*)>", RegexOptions.Compiled);
        private static readonly Regex Href = new Regex("href\\s*=\\s*(\"([^\"]*)\"|'([^']*)'|([^\\s>]+))", RegexOptions.Compiled | RegexOptions.IgnoreCase);

        private static readonly Regex TextColor = new Regex("(?<![-\\w])color\\s*:\\s*(#?[0-9a-fA-F]{6}\\b|#[0-9a-fA-F]{3}\\b|[a-zA-Z]+)", RegexOptions.Compiled);

        private void showHtml(string html)
        {
            Match color = TextColor.Match(html);
            if (color.Success)
            {
                try
                {
                    string value = color.Groups[1].Value;
                    this.label.ForeColor = ColorTranslator.FromHtml(Regex.IsMatch(value, "^[0-9a-fA-F]{6}$") ? "#" + value : value);
                }
                catch (Exception)
                {
                }
            }
            StringBuilder text = new StringBuilder();
            List<KeyValuePair<int, string>> openLinks = new List<KeyValuePair<int, string>>();
            List<LinkLabel.Link> links = new List<LinkLabel.Link>();
            html = Regex.Replace(html, "<(style|script|head)[^>]*>.*?</\\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            int pos = 0;
            foreach (Match m in Tag.Matches(html))
            {
                appendText(text, html.Substring(pos, m.Index - pos));
                pos = m.Index + m.Length;
                string name = m.Groups[2].Value.ToLowerInvariant();
                bool closing = m.Groups[1].Value == "/";
                if (name == "a")
                {
                    if (!closing)
                    {
                        Match href = Href.Match(m.Groups[3].Value);
                        string link = href.Success ? System.Net.WebUtility.HtmlDecode(href.Groups[2].Value + href.Groups[3].Value + href.Groups[4].Value) : "";
                        openLinks.Add(new KeyValuePair<int, string>(text.Length, link));
                    }
                    else if (openLinks.Count > 0)
                    {
                        KeyValuePair<int, string> open = openLinks[openLinks.Count - 1];
                        openLinks.RemoveAt(openLinks.Count - 1);
                        if (text.Length > open.Key)
                        {
                            links.Add(new LinkLabel.Link(open.Key, text.Length - open.Key, open.Value));
                        }
                    }
                }
                else if (name == "br" || ((name == "p" || name == "div" || name == "li" || name == "tr") && closing))
                {
                    text.Append(Environment.NewLine);
                }
            }
            appendText(text, html.Substring(pos));
            this.label.Links.Clear();
            this.label.Text = text.ToString().Trim('\r', '\n');
            foreach (LinkLabel.Link link in links)
            {
                if (link.Start + link.Length <= this.label.Text.Length)
                {
                    this.label.Links.Add(link);
                }
            }
            this.fitSize();
        }

        private static void appendText(StringBuilder text, string raw)
        {
            string plain = Regex.Replace(raw, "\\s+", " ");
            if (text.Length == 0 || text[text.Length - 1] == '\n')
            {
                plain = plain.TrimStart();
            }
            text.Append(System.Net.WebUtility.HtmlDecode(plain));
        }

        private void fitSize()
        {
            if (this.autoSize && this.label != null)
            {
                this.Size = this.label.GetPreferredSize(Size.Empty);
            }
        }

        private void label_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.LinkClicked?.Invoke(this, new HtmlLinkClickedEventArgs(e.Link.LinkData as string, new Dictionary<string, string>()));
        }
    }
}
