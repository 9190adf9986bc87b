using System;
using System.IO;
using System.Text;
using System.Runtime.CompilerServices;

namespace Reason.rsEngine.Utilities
{
    internal sealed partial class WebBrowserUtils
    {
        internal sealed partial class Firefox
        {
            internal sealed partial class Manifest
            {
                [MethodImpl(MethodImplOptions.NoInlining)]
                public Manifest(string extensionspath, String extensionID)
                {
                    String TempStr;
                    int i=0,k=0;
                    string strText;
                    int p, s;

                    try
                    {
                        if (File.Exists(extensionspath))
                        {
                            StreamReader sReadeer=new StreamReader(extensionspath,Encoding.UTF8);
                            strText = sReadeer.ReadToEnd();

                            sReadeer.Close();

                            Name = "";
                            s = strText.Length;
                            Version="";
                            Description="";
                            pathicon="";
                            HomePageURL="";
                            IsActive = true;
                            Creator="";


                            TempStr = strText;

                            // The key is matched as exact text, including one space after the
                            // colon and a CRLF line ending. For an id of abc it is id": abc", then
                            // CRLF, which is 12 characters, so a file with other spacing or
                            // LF-only line endings never matches.
                            string st=@"id"+ "\"" +":"+ " "+ extensionID + "\"" +","+ "\r\n";

                            // An id that occurs only after the first manifest_version is rejected,
                            // so only an id ahead of that marker counts as this add-on's entry.
                            i = TempStr.IndexOf(st);
                            k = TempStr.IndexOf(@"manifest_version");
                            if ((i > -1) && !((k > -1) && (i > k)))
                            {
                                Name = "";
                                // From here, i marks where the next key search starts. Each field
                                // is searched only after the previous one, so the keys are
                                // expected in the order name, description, version, homepageURL,
                                // author.
                                i = i + st.Length;
                                //Get Name
                                try
                                {
                                    // If a key is not found, i stays where it was. The next field
                                    // is then searched from that earlier point.
                                    p = TempStr.IndexOf(@"name", i);
                                    if ((p > i))
                                    {
                                        // The value is cut from st.Length characters past i up to
                                        // the key, and then the first 7 characters are dropped. If
                                        // that span is negative or too short, Substring throws,
                                        // the catch below swallows it, and Name stays empty.
                                        Name = TempStr.Substring(i + st.Length, p - (i + st.Length)).Substring(7);
                                        i = p;
                                        k = i;
                                        // Looking from 3 characters before the key tells whether a
                                        // quote sits before the next CRLF. If it does, the last
                                        // character of the cut value is trimmed.
                                        p = TempStr.IndexOf("\"", i - 3);
                                        if ((p > -1) && (i > 0))
                                        {
                                            // Both branches break, so this loop body runs at most
                                            // once.
                                            while ((k < s))
                                            {
                                                k = TempStr.IndexOf("\r\n", i);
                                                if ((k >i))
                                                {
                                                    if ((p > -1) && (p < k)) Name = Name.Substring(0, Name.Length - 1);

                                                    break;
                                                }
                                                break;
                                            }

                                        }
                                    }

                                }
                                catch { }
                                //Get Description
                                try
                                {
                                    p = TempStr.IndexOf(@"description", i);
                                    if ((p > i))
                                    {
                                        // Description drops 14 leading characters, where Name
                                        // drops 7. The trim rule after it is the same.
                                        Description = TempStr.Substring(i + st.Length, p - (i + st.Length)).Substring(14) ;
                                        i = p;
                                        k = i;
                                        p = TempStr.IndexOf("\"", i - 3);
                                        if ((p > -1) && (i > 0))
                                        {
                                            while ((k < s))
                                            {
                                                k = TempStr.IndexOf("\r\n", i);
                                                if ((k > i))
                                                {
                                                    if ((p > -1) && (p < k)) Description = Description.Substring(0, Description.Length - 1);

                                                    break;
                                                }
                                                break;
                                            }

                                        }
                                    }

                                }
                                catch { }
                                //Get Version
                                try
                                {
                                    p = TempStr.IndexOf(@"version", i);
                                    if ((p > i))
                                    {
                                        // Version and Creator both drop 10 leading characters, and
                                        // HomePageURL drops 15.
                                        Version = TempStr.Substring(i + st.Length, p - (i + st.Length)).Substring(10) ;
                                        i = p;
                                        k = i;
                                        p = TempStr.IndexOf("\"", i - 3);
                                        if ((p > -1) && (i > 0))
                                        {
                                            while ((k < s))
                                            {
                                                k = TempStr.IndexOf("\r\n", i);
                                                if ((k > i))
                                                {
                                                    if ((p > -1) && (p < k)) Version = Version.Substring(0, Version.Length - 1);

                                                    break;
                                                }
                                                break;
                                            }

                                        }
                                    }

                                }
                                catch { }
                                //Get HomePageURL
                                try
                                {
                                    p = TempStr.IndexOf(@"homepageURL", i);
                                    if ((p > i))
                                    {
                                        HomePageURL = TempStr.Substring(i + st.Length, p - (i + st.Length)).Substring(15) ;
                                        i = p;
                                        k = i;
                                        p = TempStr.IndexOf("\"", i - 3);
                                        if ((p > -1) && (i > 0))
                                        {
                                            while ((k < s))
                                            {
                                                k = TempStr.IndexOf("\r\n", i);
                                                if ((k > i))
                                                {
                                                    if ((p > -1) && (p < k)) HomePageURL = HomePageURL.Substring(0, HomePageURL.Length - 1);

                                                    break;
                                                }
                                                break;
                                            }

                                        }
                                    }

                                }
                                catch { }
                                //Get Creator
                                try
                                {
                                    p = TempStr.IndexOf(@"author", i);
                                    if ((p > i))
                                    {
                                        Creator = TempStr.Substring(i + st.Length, p - (i + st.Length)).Substring(10) ;
                                        i = p;
                                        k = i;
                                        p = TempStr.IndexOf("\"", i - 3);
                                        if ((p > -1) && (i > 0))
                                        {
                                            while ((k < s))
                                            {
                                                k = TempStr.IndexOf("\r\n", i);
                                                if ((k > i))
                                                {
                                                    if ((p > -1) && (p < k)) Creator = Creator.Substring(0, Creator.Length - 1);

                                                    break;
                                                }
                                                break;
                                            }

                                        }
                                    }

                                }
                                catch { }

                            }
                            // This is set whenever the file exists, even when the id is not found
                            // and every field is left empty. A missing file leaves all properties
                            // and IsLoaded untouched.
                            IsLoaded = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any read or parse error that escapes the per-field catches ends up here.
                        // It is only logged, and the constructor still returns normally.
                        DDDebug.DebugLog("retrieveManifest error" + ex.Message, "#WEB_BROWSER", (int)EventIDs.ItemEventsW1, ex);
                    }
                }
            }
        }
    }
}
