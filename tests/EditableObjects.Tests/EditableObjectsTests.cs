/*
 * checks the sample view model and its data objects: the four seeded records and the broken rules
 * of the red one, per-property validation messages and their joined Error text, the backup that
 * CancelEdit restores and EndEdit keeps, and the time-stamped trace list.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// trace listeners are process-wide: no test may trace while another reads Traces
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EditableObjects.Tests
{
    public class EditableObjectsTests
    {
        /// <summary>
        /// each message must match the data object's text exactly, since the tests compare them
        /// with Assert.Equal.
        /// </summary>
        private const string RedError = "Red is not allowed!";
        private const string AmountError = "Amount must be greater than 0!";
        private const string FromTillError = "From must be before till!";

        [Fact]
        public void StartsWithFourRecordsOfWhichRedHasErrors()
        {
            var viewModel = new MainWindowViewModel();

            Assert.Equal(new[] { "Blue", "Orange", "Red", "Yellow" }, viewModel.DataSource.Select(o => o.Name));
            var red = viewModel.DataSource[2];
            Assert.Equal(RedError, red["Icon"]);
            Assert.Equal(AmountError, red["Amount"]);
            Assert.Equal(FromTillError, red["From"]);
            Assert.Equal(FromTillError, red["Till"]);
            Assert.All(viewModel.DataSource.Where(o => o != red), o => Assert.Null(o.Error));
            // ten trace lines are expected right after construction.
            Assert.Equal(10, viewModel.Traces.Count);
        }

        [Fact]
        public void ValidationReportsEachBrokenRuleUntilItIsFixed()
        {
            var blue = new MainWindowViewModel().DataSource[0];
            var till = blue.Till;

            blue.Icon = DataObject.EnumValue.Red;
            blue.Amount = 0;
            blue.Till = blue.From.AddDays(-1);

            Assert.Equal(RedError, blue["Icon"]);
            Assert.Equal(AmountError, blue["Amount"]);
            Assert.Equal(FromTillError, blue["From"]);
            Assert.Equal(FromTillError, blue["Till"]);
            Assert.Null(blue["Name"]);
            // names without a rule, including the empty one, give null rather than a message.
            Assert.Null(blue[""]);
            // Error joins the messages with CRLF; sorting makes the check independent of their
            // order, and the from/till rule counts twice, once for each property.
            Assert.Equal(new[] { AmountError, FromTillError, FromTillError, RedError },
                blue.Error.Split("\r\n").OrderBy(e => e));

            blue.Icon = DataObject.EnumValue.Green;
            Assert.Null(blue["Icon"]);
            blue.Amount = 1;
            blue.Till = till;
            Assert.Null(blue.Error);
        }

        [Fact]
        public void CancelEditRestoresTheFirstBackupAndEndEditKeepsTheChanges()
        {
            var red = new MainWindowViewModel().DataSource[2];
            var from = red.From;
            var till = red.Till;

            red.BeginEdit();
            red.Icon = DataObject.EnumValue.Purple;
            red.Amount = 5;
            red.From = till.AddDays(-1);
            red.Till = from.AddDays(1);
            // a second BeginEdit during an edit must not replace the backup, so CancelEdit still
            // returns the values from before the first call.
            red.BeginEdit();
            Assert.Null(red.Error);
            red.CancelEdit();

            Assert.Equal(DataObject.EnumValue.Red, red.Icon);
            Assert.Equal(0, red.Amount);
            Assert.Equal(from, red.From);
            Assert.Equal(till, red.Till);
            Assert.Equal(4, red.Error.Split("\r\n").Length);

            red.BeginEdit();
            red.Amount = 7;
            red.EndEdit();
            // once EndEdit has run there is no backup left, so this CancelEdit keeps the amount of
            // 7.
            red.CancelEdit();
            Assert.Equal(7, red.Amount);
            Assert.Null(red["Amount"]);
        }

        [Fact]
        public void TraceLinesComeFirstInTheTraceListStamped()
        {
            var viewModel = new MainWindowViewModel();

            System.Diagnostics.Trace.WriteLine("Saving changes to database: Blue -> Blue.");

            // the new line must be first, prefixed with an HH:mm:ss stamp and " - ", and the count
            // stays at ten.
            Assert.Matches(new Regex(@"^\d\d:\d\d:\d\d - Saving changes to database: Blue -> Blue\.$"), viewModel.Traces[0]);
            Assert.Equal(10, viewModel.Traces.Count);
        }
    }
}
