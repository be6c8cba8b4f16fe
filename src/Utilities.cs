using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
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

        #region Settings

        /// <summary>
        /// The working folder for document files: the <c>SharePath</c> application setting, else the temporary folder.
        /// </summary>
        public static string SharePath
        {
            get { return ConfigurationManager.AppSettings["SharePath"] ?? Path.GetTempPath(); }
        }

        /// <summary>
        /// The address (a path or a URL) of the sample document, downloaded when it is missing: the <c>ShareFileName</c>
        /// application setting, else the blank sample that ships with the library.
        /// </summary>
        public static string ShareFileName
        {
            get { return ConfigurationManager.AppSettings["ShareFileName"] ?? Path.Combine(Path.GetDirectoryName(typeof(Utilities).Assembly.Location), "Data", "A_Tale_of_Two_Cities_T.pdf"); }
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
        /// Gets the current account as Windows names it (DOMAIN\user), the account that the service calls run as.
        /// </summary>
        public static string DomainUserName
        {
            get { return WindowsIdentity.GetCurrent().Name; }
        }

        /// <summary>
        /// Gets the current date and time in UTC.
        /// </summary>
        public static DateTime CurrentUTCDateTime
        {
            get { return DateTime.UtcNow; }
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

        /// <summary>
        /// A message zipped as an integration message carries it: an entry named by its data type holding its body, and an entry
        /// <c>Context</c> holding its context.
        /// </summary>
        /// <param name="dataType">The data type of the message, as IDOC</param>
        /// <param name="body">The body of the message</param>
        /// <param name="messageContext">The context of the message</param>
        /// <returns>The zip archive, read from its start</returns>
        public static MemoryStream ZipToStream(string dataType, string body, string messageContext)
        {
            MemoryStream stream = new MemoryStream();
            using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
            {
                foreach (KeyValuePair<string, string> entry in new Dictionary<string, string> { { dataType, body }, { "Context", messageContext } })
                {
                    using (StreamWriter writer = new StreamWriter(archive.CreateEntry(entry.Key).Open()))
                    {
                        writer.Write(entry.Value);
                    }
                }
            }

            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// The checksum of a file's content.
        /// </summary>
        /// <param name="filePathAndName">The file</param>
        /// <returns>The SHA-256 hash of the content, in hexadecimal digits</returns>
        public static string GenerateChecksumFromFile(string filePathAndName)
        {
            return Checksum(File.ReadAllBytes(filePathAndName));
        }

        /// <summary>
        /// The checksum of a text.
        /// </summary>
        /// <param name="text">The text</param>
        /// <returns>The SHA-256 hash of the text's UTF-8 bytes, in hexadecimal digits</returns>
        public static string GenerateChecksumFromString(string text)
        {
            return Checksum(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// The SHA-256 hash of the data, in hexadecimal digits.
        /// </summary>
        private static string Checksum(byte[] data)
        {
            using (SHA256 sha256 = SHA256.Create())
            {
                return BitConverter.ToString(sha256.ComputeHash(data)).Replace("-", string.Empty);
            }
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
                int numberOfSentences = RandomNumber(3, 7);
                paragraphs.Add(LorumIpsumSentenceGenerator(numberOfSentences, grammarType));
            }

            string text = string.Join(Environment.NewLine, paragraphs);
            if (startWithFirstWords && text.Length > 0)
            {
                text = Sentence(words[grammarType].Take(5)) + " " + text;
            }

            return text;
        }

        /// <summary>
        /// Sentences of random text from the word list of a grammar.
        /// </summary>
        /// <param name="sentences">The number of sentences, each of four to twelve words</param>
        /// <param name="grammarType">The grammar</param>
        /// <returns>The sentences, separated by a space</returns>
        public static string LorumIpsumSentenceGenerator(int sentences, GrammarType grammarType)
        {
            return string.Join(" ", Enumerable.Range(0, sentences).Select(s => Sentence(grammarType)));
        }

        /// <summary>
        /// A sentence of four to twelve random words of a grammar.
        /// </summary>
        private static string Sentence(GrammarType grammarType)
        {
            string[] list = words[grammarType];
            return Sentence(Enumerable.Range(0, RandomNumber(4, 13)).Select(i => list[RandomNumber(0, list.Length)]));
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
        /// Sentences of random Lorem Ipsum words, cut to a length.
        /// </summary>
        /// <param name="numberOfSentences">The number of sentences</param>
        /// <param name="maxLength">The length that the text does not pass, as the size of a column</param>
        /// <returns>The text</returns>
        public static string LorumIpsumSentenceGenerator(int numberOfSentences, int maxLength)
        {
            string text = LorumIpsumSentenceGenerator(numberOfSentences, GrammarType.LoremIpsum);
            return text.Length > maxLength ? text.Substring(0, maxLength).TrimEnd() : text;
        }

        /// <summary>
        /// A random integer from min up to, not including, max.
        /// </summary>
        /// <param name="min">The smallest value</param>
        /// <param name="max">The value above the largest</param>
        /// <returns>The integer</returns>
        public static int RandomNumber(int min, int max)
        {
            lock (random)
            {
                return random.Next(min, max);
            }
        }

        /// <summary>
        /// A random 64-bit integer from min up to, not including, max.
        /// </summary>
        /// <param name="min">The smallest value</param>
        /// <param name="max">The value above the largest</param>
        /// <returns>The integer</returns>
        public static long RamdomInt64(long min, long max)
        {
            return (long)((ulong)min + (BitConverter.ToUInt64(RandomByteArray(8), 0) % (ulong)(max - min)));
        }

        /// <summary>
        /// A random true or false.
        /// </summary>
        /// <returns>The value</returns>
        public static bool DecisionMaker()
        {
            return RandomNumber(0, 2) == 1;
        }

        /// <summary>
        /// Random bytes.
        /// </summary>
        /// <param name="size">The number of bytes</param>
        /// <returns>The bytes</returns>
        public static byte[] RandomByteArray(int size)
        {
            byte[] bytes = new byte[size];
            lock (random)
            {
                random.NextBytes(bytes);
            }

            return bytes;
        }

        /// <summary>
        /// A random number from 0 up to, not including, 1.
        /// </summary>
        /// <returns>The number</returns>
        public static double RandomDouble()
        {
            lock (random)
            {
                return random.NextDouble();
            }
        }

        /// <summary>
        /// A random decimal from 0 up to, not including, 1.
        /// </summary>
        /// <returns>The number</returns>
        public static decimal RandomDecimal()
        {
            return (decimal)RandomDouble();
        }

        /// <summary>
        /// A random color as a hexadecimal text, as #1A2B3C.
        /// </summary>
        public static string GenerateRandomColorAsHexadecimalString()
        {
            return string.Format("#{0:X6}", RandomNumber(0, 0x1000000));
        }

        #endregion
    }
}
