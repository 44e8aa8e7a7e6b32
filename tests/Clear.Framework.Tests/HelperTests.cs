/*
 * Tests the cache, JSON and extension helpers one Fact at a time, checking each helper's result on
 * ordinary input and on null, empty, blank or out-of-range input. Color and Person are small
 * sample types that the enum and serializer checks run against.
 */
using Clear.Framework;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Clear.Framework.Tests
{
    /// <summary>
    /// Members 1 and 2 are what the by-value lookups hit; the value 3, the text "02" and the name
    /// "Blue" match nothing and fall back to the default.
    /// </summary>
    public enum Color
    {
        Red = 1,
        Green = 2
    }

    /// <summary>
    /// The expected JSON strings list FirstName before Age, in declaration order.
    /// </summary>
    public class Person
    {
        public string FirstName { get; set; }
        public int Age { get; set; }
    }

    /// <summary>
    /// Jobs 8, 9 and 10: cache, JSON and the extension helpers.
    /// </summary>
    public class HelperTests
    {
        [Fact]
        public async Task CacheIsOneProcessWideMemoryCache()
        {
            CacheHelper.Instance.Set("answer", 42, DateTimeOffset.Now.AddMinutes(1));
            // Reading the instance on a thread-pool thread shows it is not per thread: the same
            // object comes back, and it holds the value set on the test thread.
            var fromOtherThread = await Task.Run(() => CacheHelper.Instance);

            Assert.Same(CacheHelper.Instance, fromOtherThread);
            Assert.Equal(42, fromOtherThread.Get("answer"));
        }

        [Fact]
        public void JsonRoundTripHonoursIndentAndCamelCase()
        {
            var person = new Person { FirstName = "Ann", Age = 3 };

            Assert.Equal("{\"FirstName\":\"Ann\",\"Age\":3}", SerializerHelper.Serialize(person));
            // The second argument turns indenting on or off and the third turns camel case on, as
            // the expected outputs show.
            Assert.Equal("{\"firstName\":\"Ann\",\"age\":3}", SerializerHelper.Serialize(person, false, true));
            string indented = SerializerHelper.Serialize(person, true);
            // Indented output starts each property on a new line, indented by two spaces.
            Assert.Contains(Environment.NewLine + "  \"FirstName\": \"Ann\"", indented);
            Assert.Equal("Ann", SerializerHelper.Deserialize<Person>(indented).FirstName);
            Assert.Equal(3, SerializerHelper.Deserialize<Person>(SerializerHelper.Serialize(person, true, true)).Age);
            // Empty text gives null rather than an exception.
            Assert.Null(SerializerHelper.Deserialize<Person>(""));
        }

        [Fact]
        public void StringHelpersCheckFormatMatchAndEncode()
        {
            Assert.True(" ".IsNullOrWhiteSpace());
            Assert.False(" ".IsNullOrEmpty());
            Assert.True(((string)null).IsNull());
            Assert.Equal("a-1", "{0}-{1}".FormatWith("a", 1));
            // A format with no placeholders comes back unchanged, and the argument is dropped.
            Assert.Equal(" ", " ".FormatWith("ignored"));
            Assert.True("abc123".IsMatch(@"^\w+\d+$"));
            // Null input gives false rather than throwing.
            Assert.False(((string)null).IsMatch("."));
            Assert.Equal("中文", "中文".ToBytes().GetString());
            // Two Chinese characters give 6 bytes, 3 each, which matches UTF-8.
            Assert.Equal(6, "中文".ToBytes().Length);
            Assert.Null(((string)null).ToBytes());
            // Both an empty array and a null array give null, not an empty string.
            Assert.Null(new byte[0].GetString());
            Assert.Null(((byte[])null).GetString());
        }

        [Fact]
        public void EnumLookupByNameIsTrimmedAndIgnoresCase()
        {
            // " gREEN " matches Green once it is trimmed and compared without regard to case.
            Assert.True(" gREEN ".InEnumByName<Color>());
            Assert.Equal(Color.Green, " gREEN ".GetEnumByName(Color.Red));
            Assert.Equal(Color.Red, "Blue".GetEnumByName(Color.Red));
            // Blank text matches no name and gets the default.
            Assert.Equal(Color.Red, " ".GetEnumByName(Color.Red));
            // Person is not an enum type, so the check gives false instead of throwing.
            Assert.False("Red".InEnumByName<Person>());
        }

        [Fact]
        public void EnumLookupByValueMatchesDecimalText()
        {
            Assert.Equal(Color.Green, " 2 ".GetEnumByValue(Color.Red));
            // The text must equal a member's decimal value as written, so the leading zero in "02"
            // matches nothing and Red, the default, comes back.
            Assert.Equal(Color.Red, "02".GetEnumByValue(Color.Red));
            Assert.False(((string)null).InEnumByValue<Color>());
            // Neither int nor a nullable enum counts as an enum type here, so both checks give
            // false.
            Assert.False("1".InEnumByValue<int>());
            Assert.Equal(Color.Green, 2.GetEnumByValue(Color.Red));
            Assert.Equal(Color.Red, 3.GetEnumByValue(Color.Red));
            Assert.False(1.InEnumByValue<DayOfWeek?>());
        }

        [Fact]
        public void HasValuesAndRandomValuesStayInRange()
        {
            Assert.False(((int[])null).HasValues());
            Assert.False(new int[0].HasValues());
            Assert.True(Enumerable.Range(0, 1).HasValues());

            // The fixed seed makes the 200 draws the same on every run.
            var random = new Random(7);
            var min = new DateTime(2020, 1, 1);
            var max = new DateTime(2020, 1, 2);
            var dates = Enumerable.Range(0, 200).Select(i => random.NextDateTime(min, max)).ToList();
            // The upper bound is exclusive: every date falls between min and one tick before max.
            Assert.All(dates, d => Assert.InRange(d, min, max.AddTicks(-1)));
            var bools = Enumerable.Range(0, 200).Select(i => random.NextBool()).ToList();
            Assert.Contains(true, bools);
            Assert.Contains(false, bools);
        }
    }
}
