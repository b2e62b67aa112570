/*
 * Checks the helper extensions against fixed data. A Patient class with a nullable Age serves the
 * object conversions, and the three-row patient table from Table() serves the table, XML and
 * reader helpers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using NorlaDor.Utilities.Helpers;
using Xunit;

namespace NorlaDor.Tests
{
    /// <summary>
    /// Collections, XML and JSON, data tables and readers.
    /// </summary>
    public class DataHelperTests
    {
        public class Patient
        {
            public string Name { get; set; }
            public int? Age { get; set; }
        }

        [Fact]
        public void CollectionsFindDuplicatesAndJoinAsCsv()
        {
            // a occurs three times and b twice, yet each is listed once; c, seen only once, is not
            // listed.
            Assert.Equal(new[] { "a", "b" }, new[] { "a", "b", "a", "a", "b", "c" }.GetDuplicatedItems());
            Assert.Equal("1,2,3", new[] { 1, 2, 3 }.ToCSVString());
            Assert.Equal("1|2", new[] { 1, 2 }.ToCSVString('|'));
            // An empty sequence gives an empty string.
            Assert.Equal("", new int[0].ToCSVString());
        }

        [Fact]
        public void ToDataTableTakesNullablePropertiesAsTheirType()
        {
            DataTable table = new[] { new Patient { Name = "홍길동", Age = 30 }, new Patient { Name = "김영희" } }.ToDataTable();

            // The int? property gives an int column, and the missing Age becomes DBNull.Value; an
            // empty array yields a table with no columns at all.
            Assert.Equal(typeof(int), table.Columns["Age"].DataType);
            Assert.Equal(30, table.Rows[0]["Age"]);
            Assert.Equal(DBNull.Value, table.Rows[1]["Age"]);
            Assert.Empty(new Patient[0].ToDataTable().Columns);
        }

        [Fact]
        public void ListsInsertUniqueItemsAtAnIndexAndRemoveByPredicate()
        {
            var list = new List<int> { 1, 4 };

            // InsertRangeUnique returns how many items it added. Here 4 is already present, so
            // only 2 and 3 go in at index 1. Without an index, 5 is appended and the repeated 1 is
            // skipped.
            Assert.Equal(2, list.InsertRangeUnique(new[] { 2, 3, 4 }, 1));
            Assert.Equal(new[] { 1, 2, 3, 4 }, list);
            Assert.Equal(1, list.InsertRangeUnique(new[] { 5, 1 }));
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, list);

            // Remove drops every element that matches the predicate; IndexOf gives -1 when none
            // match.
            list.Remove(x => x % 2 == 0);
            Assert.Equal(new[] { 1, 3, 5 }, list);
            Assert.Equal(1, list.IndexOf(x => x == 3));
            Assert.Equal(-1, list.IndexOf(x => x == 4));
        }

        [Fact]
        public void XmlRoundTripsAndJsonLeavesNullsOut()
        {
            var patient = new Patient { Name = "홍길동", Age = 30 };

            Patient back = XDocument.Parse(patient.ToXml()).FromXDocument<Patient>();

            Assert.Equal("홍길동", back.Name);
            Assert.Equal(30, back.Age);
            Assert.Equal("홍길동", XDocument.Parse(patient.ToXml(Encoding.Unicode)).FromXDocument<Patient>().Name);
            // ToJson leaves the null Name out entirely.
            Assert.Equal("{\"Age\":30}", new Patient { Age = 30 }.ToJson());
        }

        static DataTable Table()
        {
            var table = new DataTable("patient");
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Age", typeof(int));
            // The spaces around the first name are there for ToXDocument to trim.
            table.Rows.Add(" 홍길동 ", 30);
            table.Rows.Add("김영희", 20);
            table.Rows.Add("이순신", 45);
            return table;
        }

        [Fact]
        public void DataTableBecomesAnXDocumentOfTrimmedRows()
        {
            XDocument xml = Table().ToXDocument("patients");

            Assert.Equal("patients", xml.Root.Name.LocalName);
            // Each row becomes an element named after the table, under a root that takes the given
            // name.
            Assert.Equal(3, xml.Root.Elements("patient").Count());
            Assert.Equal("홍길동", xml.Root.Element("patient").Element("Name").Value);
        }

        [Fact]
        public void SelectRowsFiltersAndSorts()
        {
            DataTable selected = Table().SelectRows("Age >= 30", "Age DESC");

            // The age of 20 fails the filter, and the rest come back by descending age: 45, then
            // 30.
            Assert.Equal(new object[] { 45, 30 }, selected.Rows.Cast<DataRow>().Select(r => r["Age"]));
        }

        [Fact]
        public void DataReaderEnumeratesRecordsAndFindsColumnsWhateverTheirCase()
        {
            using (IDataReader reader = Table().CreateDataReader())
            {
                // Column lookup ignores case, and AsEnumerable yields the records in row order.
                Assert.True(reader.IsColumnExists("name"));
                Assert.False(reader.IsColumnExists("Room"));
                Assert.Equal(new[] { 30, 20, 45 }, reader.AsEnumerable().Select(r => r.GetInt32(1)).ToArray());
            }
        }
    }
}
