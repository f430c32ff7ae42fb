/*
 * One log entry for the log view, with numeric type, category, status and icon codes, and a
 * timestamped text.
 */
using System;
using BLEApp.CrossPlatform.View.Interfaces;

namespace BLEApp.CrossPlatform.View.Models.Log
{
    public class PuttyLogViewItem : IPuttyLogViewItem
    {
        public int MessageType { get; set; }
        public int Category { get; set; }
        public string CategoryName { get; set; }
        public string Text { get; set; }
        public DateTime Time { get; set; }
        public int Status { get; set; }
        public int Icon { get; set; }

        // One log line: searched by the log filter and sent by e-mail
        public override string ToString()
        {
            // Falls back to the category number when no name is set, e.g. Category 3 with no name
            // and Text "ok" gives "<time> [3] ok".
            return $"{Time:dd.MM.yyyy HH:mm:ss} [{CategoryName ?? Category.ToString()}] {Text}";
        }
    }
}
