/*
 * Loads stage layouts from Def/StageData.xml once, on the first read of Stagedatas, and keeps them
 * in a static list. Each stage element becomes a StageData, and its Data list holds one entry per
 * yu child with that child's type and x and y coordinates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml;

namespace TohoTewireisen.Def
{
    public class Data
    {
        public YukkuriType type;
        public double x;
        public double y;
    }

    public class StageData
    {
        /// <summary>
        /// This field is public, so reading it directly before Stagedatas has run gives null.
        /// </summary>
        public static List<StageData> stagedatas;

        public List<Data> data;        

        public static List<StageData> Stagedatas
        {
            get
            {
                // Loading is lazy; if init throws, the field stays null and the next read tries
                // again.
                if (stagedatas == null)
                {
                    init();
                }

                return stagedatas;
            }
        }

        private static void init()
        {
            using (var reader = XmlReader.Create("Def/StageData.xml"))
            {
                XElement element = XElement.Load(reader);

                var stages = from el in element.Elements("stage")
                             select new StageData()
                             {
                                 data = (from datas in el.Elements("yu")
                                         select new Data()
                                         {
                                             // Type names match without regard to case. An unknown
                                             // or missing name makes Enum.Parse throw, and a
                                             // missing x or y makes the double cast throw, so one
                                             // bad entry stops the whole load.
                                             type = (YukkuriType)Enum.Parse(typeof(YukkuriType), (string)datas.Attribute("type"), true),
                                             x = (double)datas.Attribute("x"),
                                             y = (double)datas.Attribute("y"),
                                         }).ToList(),
                             };

                // ToList runs the nested queries while the reader is still open, and assigning
                // only after it succeeds keeps a half-read file out of the cache.
                stagedatas = stages.ToList();
            }
        }
    }
}
