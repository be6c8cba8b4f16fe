using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Torvonix.Foundation.BusinessObjects;
using Torvonix.Foundation.BusinessOrchestration.GenericServiceManagement.InputObjects;

namespace TestScenarios
{
    /// <summary>
    /// Helpers shared by the scenarios: unique names, random text and values, and conversions.
    /// </summary>
    public static class Utilities
    {
        #region Fields

        /// <summary>
        /// Counts the unique keys handed out in this run.
        /// </summary>
        private static long uniqueKeyCounter = 0;

        /// <summary>
        /// The random source of the generators.
        /// </summary>
        private static readonly Random random = new Random();

        /// <summary>
        /// The word list of each grammar.
        /// </summary>
        private static readonly Dictionary<GrammarType, string[]> words = new Dictionary<GrammarType, string[]>
        {
            { GrammarType.LoremIpsum, new[] { "lorem", "ipsum", "dolor", "sit", "amet", "consectetur", "adipiscing", "elit", "sed", "do", "eiusmod", "tempor", "incididunt", "ut", "labore", "et", "dolore", "magna", "aliqua", "enim", "ad", "minim", "veniam", "quis", "nostrud" } },
            { GrammarType.Chinese, new[] { "天", "地", "人", "山", "水", "火", "风", "云", "日", "月", "星", "花", "木", "石", "金", "土", "心", "手", "门", "书" } },
            { GrammarType.Cyliric, new[] { "один", "два", "дом", "вода", "земля", "небо", "солнце", "река", "лес", "поле", "город", "книга", "слово", "время", "день", "ночь", "море", "гора", "друг", "мир" } },
            { GrammarType.BaconLoremIpsum, new[] { "bacon", "ipsum", "dolor", "amet", "pancetta", "brisket", "ham", "hock", "sausage", "ribeye", "tenderloin", "jerky", "pork", "loin", "chuck", "short", "ribs", "salami", "sirloin", "beef" } },
            { GrammarType.ZombieLoremIpsum, new[] { "zombie", "ipsum", "reversus", "ab", "inferno", "nam", "rick", "grimes", "malum", "cerebro", "de", "carne", "lumbering", "animata", "corpora", "quaeritis", "undead", "brains", "mortuis", "horde" } }
        };

        #endregion

        #region Enums

        /// <summary>
        /// Names of the platform's scalar types
        /// </summary>
        public enum ScalarTypeTypes
        {
            /// <summary>
            /// Variable length text
            /// </summary>
            VarChar
        }

        #endregion

        #region Names and keys

        /// <summary>
        /// A new GUID as 32 hexadecimal digits, usable in names.
        /// </summary>
        /// <returns>The GUID text</returns>
        public static string NewGuid()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// A key that no other call hands out: the current time down to milliseconds and a counter of this run.
        /// </summary>
        /// <returns>The unique key</returns>
        public static string GetUniqueKey()
        {
            return string.Format("{0:yyyyMMddHHmmssfff}{1}", DateTime.Now, Interlocked.Increment(ref uniqueKeyCounter));
        }

        #endregion

        #region Platform data

        /// <summary>
        /// The platform's scalar type of that name.
        /// </summary>
        /// <param name="name">Name of the scalar type</param>
        /// <returns>The scalar type</returns>
        public static ScalarType GetScalarTypeByName(string name)
        {
            return new GetObjectByNameInput { Type = new ScalarType(), Name = name }.GetObjectByNameSync().Instance as ScalarType;
        }

        /// <summary>
        /// The code of a DEE action, read from its file.
        /// </summary>
        /// <param name="path">Path of the file, relative to the working folder, with backslashes as separators</param>
        /// <returns>The action code</returns>
        public static string GetDeeRuleCode(string path)
        {
            return File.ReadAllText(path.Replace('\\', Path.DirectorySeparatorChar));
        }

        #endregion

        #region Conversions

        /// <summary>
        /// Converts an object to another type of the same shape, by serializing it and reading it back as that type.
        /// </summary>
        /// <typeparam name="T">The type to convert to</typeparam>
        /// <param name="value">The object to convert</param>
        /// <returns>The converted object</returns>
        public static T SerializeTo<T>(this object value)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings { PreserveReferencesHandling = PreserveReferencesHandling.Objects };
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value, settings), settings);
        }

        /// <summary>
        /// A copy of an object, made by serializing it and reading it back as its type.
        /// </summary>
        /// <typeparam name="T">The type of the object</typeparam>
        /// <param name="value">The object to copy</param>
        /// <returns>The copy</returns>
        public static T SerializeTo<T>(T value)
        {
            return SerializeTo<T>((object)value);
        }

        /// <summary>
        /// The data set that the platform's data set form holds.
        /// </summary>
        /// <param name="ngpDataSet">The platform's data set</param>
        /// <returns>The data set</returns>
        public static DataSet ToDataSet(this NgpDataSet ngpDataSet)
        {
            DataSet dataSet = new DataSet();
            dataSet.ReadXmlSchema(new StringReader(ngpDataSet.XMLSchema));
            dataSet.ReadXml(new StringReader(ngpDataSet.DataXML), XmlReadMode.IgnoreSchema);
            return dataSet;
        }

        /// <summary>
        /// The platform's data set form of a data set.
        /// </summary>
        /// <param name="dataSet">The data set</param>
        /// <returns>The platform's data set</returns>
        public static NgpDataSet FromDataSet(this DataSet dataSet)
        {
            StringWriter schema = new StringWriter();
            StringWriter data = new StringWriter();
            dataSet.WriteXmlSchema(schema);
            dataSet.WriteXml(data);
            return new NgpDataSet { XMLSchema = schema.ToString(), DataXML = data.ToString() };
        }

        #endregion

        #region Text

        /// <summary>
        /// Paragraphs of random text from the word list of a grammar.
        /// </summary>
        /// <param name="numberOfParagraphs">The number of paragraphs, each of three to six sentences</param>
        /// <param name="startWithFirstWords">Whether the text starts with the first five words of the list, as "Lorem ipsum dolor sit amet"</param>
        /// <param name="grammarType">The grammar</param>
        /// <returns>The text, paragraphs separated by a new line</returns>
        public static string LorumIpsumGenerator(int numberOfParagraphs, bool startWithFirstWords, GrammarType grammarType)
        {
            List<string> paragraphs = new List<string>();
            for (int i = 0; i < numberOfParagraphs; i++)
            {
                int numberOfSentences = RandomInt(3, 7);
                paragraphs.Add(string.Join(" ", Enumerable.Range(0, numberOfSentences).Select(s => Sentence(grammarType))));
            }

            string text = string.Join(Environment.NewLine, paragraphs);
            if (startWithFirstWords && text.Length > 0)
            {
                text = Sentence(words[grammarType].Take(5)) + " " + text;
            }

            return text;
        }

        /// <summary>
        /// A sentence of four to twelve random words of a grammar.
        /// </summary>
        private static string Sentence(GrammarType grammarType)
        {
            string[] list = words[grammarType];
            return Sentence(Enumerable.Range(0, RandomInt(4, 13)).Select(i => list[RandomInt(0, list.Length)]));
        }

        /// <summary>
        /// The words as a sentence: the first letter upper case and a closing full stop.
        /// </summary>
        private static string Sentence(IEnumerable<string> sentenceWords)
        {
            string sentence = string.Join(" ", sentenceWords);
            return char.ToUpperInvariant(sentence[0]) + sentence.Substring(1) + ".";
        }

        /// <summary>
        /// A random integer from min up to, not including, max.
        /// </summary>
        private static int RandomInt(int min, int max)
        {
            lock (random)
            {
                return random.Next(min, max);
            }
        }

        #endregion
    }
}
