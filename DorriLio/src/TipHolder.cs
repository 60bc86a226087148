/*
 * Holds tips that XmlSerializer reads from a TipData root and filters them for the current
 * context. GetCurrentTips walks every Tip in list order and returns a new list of those whose
 * conditions the caller's state meets, leaving the stored list unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace DorriLio
{
    [XmlRoot("TipData", Namespace = "", IsNullable = false)]    
public class TipHolder
    {
        [XmlArray("Tips")]
        [XmlArrayItem("Tip", typeof(Tip))]
        public List<Tip> Tips = new List<Tip>();
        
        public TipHolder() 
        { 
        }

        public List<Tip> GetCurrentTips(TORLERIOKeys k, Modes m, String g, String pId)
        {
            List<Tip> tips = new List<Tip>();

            foreach (Tip t in this.Tips)
            {
                bool bShow = true;

                // A tip passes only if every bit set in its Keys and Mode is also set in k and m;
                // e.g. Keys A|B with k = A gives A, not A|B, so the tip is hidden.
                if ((((k & t.Keys) == t.Keys) && ((m & t.Mode) == t.Mode)) == false)
                    bShow = false;
                else
                {
                    // A null ParamID or Group places no restriction; any other value must equal
                    // the caller's exactly.
                    if ((t.ParamID != null) && (t.ParamID != pId))
                        bShow = false;
                    if ((t.Group != null) && (t.Group != g))
                        bShow = false;
                    // ModeAND narrows the subset test to exact equality, so extra bits in m hide
                    // the tip.
                    if ((t.ModeAND) && (t.Mode != m))
                        bShow = false;
                }
                if (bShow)
                    tips.Add(t);
            }
            return tips;
        }
    }

    [Serializable]
    public class Tip
    {
        [XmlAttribute]
        [DefaultValue(TORLERIOKeys.NONE)]
        public TORLERIOKeys Keys;
        [XmlAttribute]
        public Modes Mode;
        [XmlAttribute]
        [DefaultValue("")]
        public String Group;
        [XmlAttribute]
        [DefaultValue("")]
        public String ParamID;
        [XmlAttribute]
        [DefaultValue(false)]
        public bool ModeAND;

        public String Title;
        public String TipText;
        [DefaultValue("")]
        public string Link;

        public Tip() { }
        /// <summary>
        /// ModeAND is left false here.
        /// </summary>
        public Tip(TORLERIOKeys k, Modes m, String g, String pId, String title, String text, string link)
        {
            this.Keys = k;
            this.Mode = m;
            this.Group = g;
            this.ParamID = pId;
            this.Title = title;
            this.TipText = text;
            this.Link = link;
        }
    }
}
