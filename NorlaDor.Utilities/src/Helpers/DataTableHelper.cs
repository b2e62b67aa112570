/*
 * Extension methods that reshape a DataTable. One turns each row into an XML element under one
 * root element. The other filters and sorts through the table's DefaultView and copies the result
 * out as a new table.
 */
using System;
using System.Xml.Linq;
using System.Data;
using System.Diagnostics.Contracts;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;


namespace NorlaDor.Utilities.Helpers
{
    public static class DataTableHelper
    {
        public static XDocument ToXDocument(this DataTable src, string rootName = "root")
        {
            XDocument xml = new XDocument()
            {
                Declaration = new XDeclaration("1.0", "utf-8", "")
            };

            xml.Add(new XElement(rootName));

            // Each row becomes an element named after the table, with one child element per
            // column. The table and column names must be valid XML names, or XElement construction
            // throws.
            foreach (DataRow row in src.Rows)
            {
                XElement element = new XElement(src.TableName);

                foreach (DataColumn column in src.Columns)
                    element.Add(new XElement(column.ColumnName, row[column].ToString().Trim()));

                xml.Root?.Add(element);
            }

            return xml;
        }

        public static DataTable SelectRows(this DataTable src, string where, string order)
        {
            // RowFilter and Sort remain set on the source table's DefaultView after this returns,
            // so they affect any later user of that view.
            src.DefaultView.RowFilter = where;
            src.DefaultView.Sort = order;

            return src.DefaultView.ToTable();
        }
    }
}
