/*
 * Fills a DataRepository from CSV text through CsvDataParser and reads values back as DataRecord
 * lists, addressed by table, instance and value header. A file that starts with a ">" marker row
 * holds one table per marker, each with a single instance. Otherwise, the first row names the
 * headers, and each later row starts an instance. Broken input is reported through the returned
 * ParseStatus.
 */
using System.Collections.Generic;
using Ralvevik.DataManagement;
using Ralvevik.DataManagement.Parsers;
using Xunit;

namespace Tests.Libraries
{
    public class DataManagementTests
    {
        /// <summary>
        /// Copies a record's values into an array so that Assert.Equal compares contents.
        /// </summary>
        private static string[] Values(DataRecord record) => new List<string>(record.Values).ToArray();

        [Fact]
        public void MultiTableFileMakesOneSingleInstanceTablePerMarker()
        {
            var repository = new DataRepository();
            // Two markers make the tables "Enemies" and " Spaced", and each row below a marker is
            // a header followed by its values; the two-argument Read addresses such a
            // single-instance table by header alone, matching names regardless of case.
            var text = ">Enemies,,\nHp,10,20,,30\nName,Orc\n> Spaced,\nSpeed,5\n";

            Assert.Equal(ParseStatus.Ok, CsvDataParser.Parse(repository, "doc", text));
            // A row's values stop at its first empty cell.
            Assert.Equal(new[] { "10", "20" }, Values(repository.Read("Enemies", "Hp")));
            Assert.Equal(new[] { "Orc" }, Values(repository.Read("enemies", "NAME")));
            // "> Spaced" keeps the space in the table name.
            Assert.True(repository.ContainsTable(" Spaced"));
            Assert.False(repository.ContainsTable("Spaced"));
            Assert.Equal(new[] { "5" }, Values(repository.Read(" Spaced", "Speed")));
        }

        [Fact]
        public void SingleTableFileContinuesTheInstanceAboveOnABlankFirstCell()
        {
            var repository = new DataRepository();
            // The header row is Id,Hp,Tags. The row ",,b" has an empty first cell, so its b is
            // appended to Orc's Tags, and Elf's trailing empty cell leaves Elf's Tags with no
            // values.
            var text = "Id,Hp,Tags\nOrc,10,a\n,,b\nElf,7,\n";

            Assert.Equal(ParseStatus.Ok, CsvDataParser.Parse(repository, "Units", text));
            Assert.Equal(new[] { "Orc", "Elf" }, repository.GetInstances("Units"));
            Assert.Equal(new[] { "Hp", "Tags" }, repository.GetValueHeaders("Units"));
            Assert.Equal(new[] { "a", "b" }, Values(repository.Read("Units", "Orc", "Tags")));
            Assert.Equal(new[] { "10" }, Values(repository.Read("Units", "Orc", "Hp")));
            Assert.Empty(repository.Read("Units", "Elf", "Tags").Values);
        }

        /// <summary>
        /// The first case has a first row that starts with an empty cell, the second repeats the
        /// instance Orc, and the third repeats the table marker T.
        /// </summary>
        [Theory]
        [InlineData(",a\nb,c\n", ParseStatus.WrongFormat)]
        [InlineData("Id,Hp\nOrc,1\nElf,2\nOrc,3\n", ParseStatus.Duplicate)]
        [InlineData(">T,\nHp,1\n>T,\n", ParseStatus.Duplicate)]
        public void BrokenFileReportsItsStatus(string text, ParseStatus expected)
        {
            Assert.Equal(expected, CsvDataParser.Parse(new DataRepository(), "Broken", text));
        }

        [Fact]
        public void LookupsIgnoreCaseAndMissingValuesReadAsTheEmptyRecord()
        {
            var repository = new DataRepository();
            // The names passed to AppendValues are in lower case, yet the values land under the
            // instance and header created with capitals.
            repository.CreateTable("Weapons").CreateInstance("Tsar").CreateValueHeader("Range").AppendValues("tsar", "range", "3");
            var record = repository.Read("WEAPONS", "TSAR", "RANGE");

            Assert.Equal(new[] { "3" }, Values(record));
            Assert.Equal(new DataIndex("weapons", "tsar", "range"), new DataIndex("Weapons", "Tsar", "Range"));
            // The record is a view: later appends show through it.
            repository.GetTable("Weapons").AppendValues("Tsar", "Range", "4");
            Assert.Equal(new[] { "3", "4" }, Values(record));
            Assert.Same(DataRecord.Empty.Values, repository.Read("Weapons", "Tsar", "Speed").Values);
            Assert.Same(DataRecord.Empty.Values, repository.Read("Weapons", "Range").Values);
            // A missing value reads as the caller's default.
            Assert.Equal(7f, repository.Read("Weapons", "Tsar", "Speed").GetFloat(7f));
            Assert.Equal(5, repository.Read("Weapons", "Tsar", "Speed").GetInt(5));
            Assert.True(repository.Read("Weapons", "Tsar", "Speed").GetBool(true));
            // Table names themselves match exactly.
            Assert.Throws<KeyNotFoundException>(() => repository.GetInstances("weapons"));
        }
    }
}
