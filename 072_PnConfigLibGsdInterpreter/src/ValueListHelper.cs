/*
 * Parses value lists made of single values and inclusive From..To ranges separated by spaces, such
 * as "1 3..5 7", from XML attribute text into sorted lists of ranges, and answers questions about
 * those lists. The static NormalizeValueList* methods parse one numeric type each and sort with
 * the matching comparer. The integer versions merge adjacent ranges, while the float versions only
 * check that ranges neither touch nor overlap; both report problems through NormalizeResult. The
 * instance wrappers that take an XAttribute call these methods, turn any result other than OK into
 * one error report per attribute in a ReportStore, and return an empty list.
 * SeparateUnsignedValueList expands unsigned lists into single values, and the last two methods
 * query UInt32 range lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

using PnConfigLib.Gsd.Interpreter.Checker;


namespace PnConfigLib.Gsd.Interpreter {
	/// <summary>
	/// An instance keeps one piece of state, the attributes it has already reported. All of its
	/// Normalize wrappers share that list, so each one skips reporting an attribute that any of
	/// them has already reported; the static members need no instance.
	/// </summary>
	internal class ValueListHelper {
		#region inner types / constants / enums

		/// <summary>
		/// Represents a value range (including the start and end value).
		/// </summary>
		public struct ValueRangeT : IEquatable<ValueRangeT> {
			/// <summary>
			/// Both bounds belong to the range, so a single value v is stored with From and To both
			/// set to v.
			/// </summary>
			public UInt32 From;
			public UInt32 To;

			/// <summary>
			/// Value equality on both bounds, so two range lists can be compared element by
			/// element.
			/// </summary>
			public bool Equals(ValueRangeT other) {
				return (other.From == From)
					&& (other.To == To);
			}
		}

		/// <summary>
		/// Represents a value range (including the start and end value).
		/// </summary>
		public struct Int64ValueRangeT : IEquatable<Int64ValueRangeT> {
			/// <summary>
			/// Signed counterpart of ValueRangeT, so bounds such as -5..-1 can be held.
			/// </summary>
			public Int64 From;
			public Int64 To;

			public bool Equals(Int64ValueRangeT other) {
				return (other.From == From)
					&& (other.To == To);
			}
		}

		/// <summary>
		/// Represents a value range (including the start and end value).
		/// </summary>
		public struct UInt64ValueRangeT : IEquatable<UInt64ValueRangeT> {
			/// <summary>
			/// Unsigned 64-bit counterpart of ValueRangeT, for bounds above UInt32.MaxValue.
			/// </summary>
			public UInt64 From;
			public UInt64 To;

			public bool Equals(UInt64ValueRangeT other) {
				return (other.From == From)
					&& (other.To == To);
			}
		}

		/// <summary>
		/// Represents a value range (including the start and end value).
		/// </summary>
		public struct Float32ValueRangeT : IEquatable<Float32ValueRangeT> {
			/// <summary>
			/// Float bounds; unlike the integer structs, these ranges are never merged, because
			/// there is no next value after To to test against.
			/// </summary>
			public float From;
			public float To;

			public bool Equals(Float32ValueRangeT other) {
				// Calls the static object.Equals, so both floats are boxed and compared with
				// float.Equals.
				return Equals(other.From, From)
					&& Equals(other.To, To);
			}
		}

		/// <summary>
		/// Represents a value range (including the start and end value).
		/// </summary>
		public struct Float64ValueRangeT : IEquatable<Float64ValueRangeT> {
			public double From;
			public double To;

			public bool Equals(Float64ValueRangeT other) {
				return Equals(other.From, From)
					&& Equals(other.To, To);
			}
		}

		/// <summary>
		/// Outcome of the string-level normalizers, which stop at the first problem they find; the
		/// XAttribute wrappers map each non-OK value to a report whose message key is "M_" plus the
		/// value's name.
		/// </summary>
		public enum NormalizeResult {
			OK = 0,

			/// <summary>
			/// A token could not be parsed into the target type: it was too large, negative for an
			/// unsigned type, empty, or not a number.
			/// </summary>
			NumericOverflow = 1,

			/// <summary>
			/// A range token whose From is greater than its To, such as "5..2".
			/// </summary>
			InvalidRange = 2,

			/// <summary>
			/// Two sorted ranges share or cross a value, which includes duplicates such as "2 2";
			/// for float lists, ranges that only touch, as in "1.0..2.0 2.0", also count.
			/// </summary>
			Overlap = 3,
		}

		#endregion

		/// <summary>
		/// Sorts the list and compares source and destination values.
		/// </summary>
		public class ValueRangeComparer : IComparer<ValueRangeT> {
			/// <summary>
			/// Orders by From, then by To. After sorting, each From is no smaller than the previous
			/// one, and the neighbour-only overlap check relies on this.
			/// </summary>
			public Int32 Compare(ValueRangeT x, ValueRangeT y) {
				if (x.From < y.From)
					return -1;
				if (x.From > y.From)
					return 1;
				if (x.To < y.To)
					return -1;
				if (x.To > y.To)
					return 1;
				return 0;
			}
		}

		/// <summary>
		/// Sorts the list and compares source and destination values.
		/// </summary>
		public class ValueRangeComparerInt64 : IComparer<Int64ValueRangeT> {
			/// <summary>
			/// Same From-then-To ordering as ValueRangeComparer, on signed 64-bit bounds.
			/// </summary>
			public Int32 Compare(Int64ValueRangeT x, Int64ValueRangeT y) {
				if (x.From < y.From)
					return -1;
				if (x.From > y.From)
					return 1;
				if (x.To < y.To)
					return -1;
				if (x.To > y.To)
					return 1;
				return 0;
			}
		}

		/// <summary>
		/// Sorts the list and compares source and destination values.
		/// </summary>
		public class ValueRangeComparerUInt64 : IComparer<UInt64ValueRangeT> {
			/// <summary>
			/// Same From-then-To ordering, on unsigned 64-bit bounds.
			/// </summary>
			public Int32 Compare(UInt64ValueRangeT x, UInt64ValueRangeT y) {
				if (x.From < y.From)
					return -1;
				if (x.From > y.From)
					return 1;
				if (x.To < y.To)
					return -1;
				if (x.To > y.To)
					return 1;
				return 0;
			}
		}

		/// <summary>
		/// Sorts the list and compares source and destination values.
		/// </summary>
		public class ValueRangeComparerFloat32 : IComparer<Float32ValueRangeT> {
			/// <summary>
			/// Same ordering on float bounds; if a bound is NaN, every comparison is false and the
			/// method returns 0.
			/// </summary>
			public Int32 Compare(Float32ValueRangeT x, Float32ValueRangeT y) {
				if (x.From < y.From)
					return -1;
				if (x.From > y.From)
					return 1;
				if (x.To < y.To)
					return -1;
				if (x.To > y.To)
					return 1;
				return 0;
			}
		}

		/// <summary>
		/// Sorts the list and compares source and destination values.
		/// </summary>
		public class ValueRangeComparerFloat64 : IComparer<Float64ValueRangeT> {
			/// <summary>
			/// Same ordering on double bounds, with the same NaN behaviour as the float32 comparer.
			/// </summary>
			public Int32 Compare(Float64ValueRangeT x, Float64ValueRangeT y) {
				if (x.From < y.From)
					return -1;
				if (x.From > y.From)
					return 1;
				if (x.To < y.To)
					return -1;
				if (x.To > y.To)
					return 1;
				return 0;
			}
		}

		/// <summary>
		/// A valid unsigned value list can be e.g.: "0" "0..3" "0..1 5..9".
		/// </summary>
		public static readonly Regex RegularExpressionUnsignedValueList = new Regex( @"^((\d+\.\.\d+)|(\d+))(( \d+\.\.\d+)|( \d+))*$", RegexOptions.IgnoreCase );

		/// <summary>
		/// Attributes already reported by a Normalize wrapper. The list lives as long as the
		/// instance, so reusing one instance across a document reports each faulty attribute once.
		/// </summary>
		protected readonly List<XAttribute> m_NodesWithError = new List<XAttribute>();

		protected List<XAttribute> NodesWithError { get { return m_NodesWithError; } }

		public ValueListHelper() {
			m_NodesWithError = new List<XAttribute>();
		}

		/// <summary>
		/// Normalizes the attribute text as UInt32 ranges. A null attribute gives an empty list and
		/// no report. On error, the error is reported at the attribute's line and position unless
		/// this instance has already reported it, and the caller gets an empty list, so the result
		/// alone does not tell a faulty attribute from an empty one.
		/// </summary>
		public List<ValueRangeT> NormalizeValueList(XAttribute node, ReportStore store) {
			if (node == null) {
				return new List<ValueRangeT>();
			}
			// XAttribute implements IXmlLineInfo; the line and position are only filled in when
			// the XML was loaded with line information.
			IXmlLineInfo li = node;

			List<ValueRangeT> ret;
			// The case names match the report's last argument, and with an "M_" prefix they form
			// the message key.
			switch (NormalizeValueList(node.Value, out ret)) {
				case NormalizeResult.NumericOverflow:
					// Checking Contains before Add stops a second call on the same attribute, for
					// example from another check, from announcing the same error again.
					if (NodesWithError.Contains(node) == false) {
						var message_string = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_NumericOverflow"), node.Name.LocalName, node.Value);
						var xpath = Help.GetXPath(node);
						store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, message_string, xpath, ReportCategories.TypeSpecific, "NumericOverflow");
						NodesWithError.Add(node);
					}
					// Whatever the parse left in ret is replaced by an empty list, so the caller
					// always receives a usable, empty result for a faulty attribute.
					ret = new List<ValueRangeT>();
					break;
				case NormalizeResult.InvalidRange:
					if (NodesWithError.Contains(node) == false) {
						var message_string = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_InvalidRange"), node.Name.LocalName, node.Value);
						var xpath = Help.GetXPath(node);
						store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, message_string, xpath, ReportCategories.TypeSpecific, "InvalidRange");
						NodesWithError.Add(node);
					}
					ret = new List<ValueRangeT>();
					break;
				case NormalizeResult.Overlap:
					if (NodesWithError.Contains(node) == false) {
						var message_string = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_Overlap"), node.Name.LocalName, node.Value);
						var xpath = Help.GetXPath(node);
						store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, message_string, xpath, ReportCategories.TypeSpecific, "Overlap");
						NodesWithError.Add(node);
					}
					ret = new List<ValueRangeT>();
					break;
			}

			// For OK no case matches, and ret still holds the sorted, merged ranges from the
			// parse.
			return ret;
		}

		/// <summary>
		/// Same flow as the UInt32 wrapper, for signed 64-bit bounds.
		/// </summary>
		public List<Int64ValueRangeT> NormalizeValueListInt64(XAttribute node, ReportStore store) {
			if (node == null) {
				return new List<Int64ValueRangeT>();
			}
			IXmlLineInfo li = node;

			List<Int64ValueRangeT> ret;
			switch (NormalizeValueListInt64(node.Value, out ret)) {
				case NormalizeResult.NumericOverflow:
					if (NodesWithError.Contains(node) == false) {
						var message_string = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_NumericOverflow"), node.Name.LocalName, node.Value);
						var xpath = Help.GetXPath(node);
						store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, message_string, xpath, ReportCategories.TypeSpecific, "NumericOverflow");
						NodesWithError.Add(node);
					}
					ret = new List<Int64ValueRangeT>();
					break;
				case NormalizeResult.InvalidRange:
					if (NodesWithError.Contains(node) == false) {
						var message_string = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_InvalidRange"), node.Name.LocalName, node.Value);
						var xpath = Help.GetXPath(node);
						store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, message_string, xpath, ReportCategories.TypeSpecific, "InvalidRange");
						NodesWithError.Add(node);
					}
					ret = new List<Int64ValueRangeT>();
					break;
				case NormalizeResult.Overlap:
					if (NodesWithError.Contains(node) == false) {
						var message_string = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_Overlap"), node.Name.LocalName, node.Value);
						var xpath = Help.GetXPath(node);
						store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, message_string, xpath, ReportCategories.TypeSpecific, "Overlap");
						NodesWithError.Add(node);
					}
					ret = new List<Int64ValueRangeT>();
					break;
			}

			return ret;
		}

		/// <summary>
		/// Same flow, for UInt64 bounds; these messages are formatted without a format provider, so
		/// they use the current culture.
		/// </summary>
		public List<UInt64ValueRangeT> NormalizeValueListUInt64(XAttribute node, ReportStore store) {
			if (node == null) {
				return new List<UInt64ValueRangeT>();
			}
			IXmlLineInfo li = node;

			List<UInt64ValueRangeT> ret;
			switch (NormalizeValueListUInt64(node.Value, out ret)) {
				case NormalizeResult.NumericOverflow:
					if (NodesWithError.Contains(node) == false) {
						var message_string = string.Format(Help.GetMessageString("M_NumericOverflow"), node.Name.LocalName, node.Value);
						var xpath = Help.GetXPath(node);
						store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, message_string, xpath, ReportCategories.TypeSpecific, "NumericOverflow");
						NodesWithError.Add(node);
					}
					ret = new List<UInt64ValueRangeT>();
					break;
				case NormalizeResult.InvalidRange:
					if (NodesWithError.Contains(node) == false) {
						var message_string = string.Format(Help.GetMessageString("M_InvalidRange"), node.Name.LocalName, node.Value);
						var xpath = Help.GetXPath(node);
						store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, message_string, xpath, ReportCategories.TypeSpecific, "InvalidRange");
						NodesWithError.Add(node);
					}
					ret = new List<UInt64ValueRangeT>();
					break;
				case NormalizeResult.Overlap:
					if (NodesWithError.Contains(node) == false) {
						var message_string = string.Format(Help.GetMessageString("M_Overlap"), node.Name.LocalName, node.Value);
						var xpath = Help.GetXPath(node);
						store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, message_string, xpath, ReportCategories.TypeSpecific, "Overlap");
						NodesWithError.Add(node);
					}
					ret = new List<UInt64ValueRangeT>();
					break;
			}

			return ret;
		}

		/// <summary>
		/// Same flow, for float ranges, where Overlap also covers ranges that only touch.
		/// </summary>
		public List<Float32ValueRangeT> NormalizeValueListFloat32(XAttribute node, ReportStore store) {
			if (node == null) {
				return new List<Float32ValueRangeT>();
			}
			IXmlLineInfo li = node;

			List<Float32ValueRangeT> ret;
			switch (NormalizeValueListFloat32(node.Value, out ret)) {
				case NormalizeResult.NumericOverflow:
					if (NodesWithError.Contains(node) == false) {
						var message_string = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_NumericOverflow"), node.Name.LocalName, node.Value);
						var xpath = Help.GetXPath(node);
						store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, message_string, xpath, ReportCategories.TypeSpecific, "NumericOverflow");
						NodesWithError.Add(node);
					}
					ret = new List<Float32ValueRangeT>();
					break;
				case NormalizeResult.InvalidRange:
					if (NodesWithError.Contains(node) == false) {
						var message_string = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_InvalidRange"), node.Name.LocalName, node.Value);
						var xpath = Help.GetXPath(node);
						store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, message_string, xpath, ReportCategories.TypeSpecific, "InvalidRange");
						NodesWithError.Add(node);
					}
					ret = new List<Float32ValueRangeT>();
					break;
				case NormalizeResult.Overlap:
					if (NodesWithError.Contains(node) == false) {
						var message_string = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_Overlap"), node.Name.LocalName, node.Value);
						var xpath = Help.GetXPath(node);
						store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, message_string, xpath, ReportCategories.TypeSpecific, "Overlap");
						NodesWithError.Add(node);
					}
					ret = new List<Float32ValueRangeT>();
					break;
			}

			return ret;
		}

		/// <summary>
		/// Same flow, for double ranges.
		/// </summary>
		public List<Float64ValueRangeT> NormalizeValueListFloat64(XAttribute node, ReportStore store) {
			if (node == null) {
				return new List<Float64ValueRangeT>();
			}
			IXmlLineInfo li = node;

			List<Float64ValueRangeT> ret;
			switch (NormalizeValueListFloat64(node.Value, out ret)) {
				case NormalizeResult.NumericOverflow:
					if (NodesWithError.Contains(node) == false) {
						var message_string = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_NumericOverflow"), node.Name.LocalName, node.Value);
						var xpath = Help.GetXPath(node);
						store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, message_string, xpath, ReportCategories.TypeSpecific, "NumericOverflow");
						NodesWithError.Add(node);
					}
					ret = new List<Float64ValueRangeT>();
					break;
				case NormalizeResult.InvalidRange:
					if (NodesWithError.Contains(node) == false) {
						var message_string = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_InvalidRange"), node.Name.LocalName, node.Value);
						var xpath = Help.GetXPath(node);
						store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, message_string, xpath, ReportCategories.TypeSpecific, "InvalidRange");
						NodesWithError.Add(node);
					}
					ret = new List<Float64ValueRangeT>();
					break;
				case NormalizeResult.Overlap:
					if (NodesWithError.Contains(node) == false) {
						var message_string = string.Format(CultureInfo.InvariantCulture, Help.GetMessageString("M_Overlap"), node.Name.LocalName, node.Value);
						var xpath = Help.GetXPath(node);
						store.CreateAndAnnounceReport(GSDI.ReportTypes.GsdrtError, li.LineNumber, li.LinePosition, message_string, xpath, ReportCategories.TypeSpecific, "Overlap");
						NodesWithError.Add(node);
					}
					ret = new List<Float64ValueRangeT>();
					break;
			}

			return ret;
		}

		/// <summary>
		/// Parses into inclusive UInt32 ranges, then sorts and merges neighbours; null or empty
		/// input returns OK with an empty list. Example "5 1..3 4": it is parsed as
		/// (5,5),(1,3),(4,4), sorted to (1,3),(4,4),(5,5), merged to (1,4),(5,5), then to (1,5).
		/// </summary>
		public static NormalizeResult NormalizeValueList(string valueList, out List<ValueRangeT> valueRanges) {
			valueRanges = new List<ValueRangeT>();

			if (string.IsNullOrEmpty(valueList)) {
				return NormalizeResult.OK;
			}

			// Only the space character splits tokens. Two spaces in a row produce an empty token,
			// which fails to parse and gives NumericOverflow.
			var str_arr = valueList.Split(" ".ToCharArray());

			foreach (var str in str_arr) {
				ValueRangeT vr;

				// A token containing ".." is a range. Splitting on the two-character string turns
				// "10..20" into "10" and "20".
				if (str.Contains("..")) {
					var ss = str.Split(new[] { ".." }, StringSplitOptions.None);
					// Both halves must parse. A missing half, as in "3..", is an empty string and
					// fails here too. The invariant culture makes parsing give the same result on
					// every machine.
					if (!UInt32.TryParse(ss[0], NumberStyles.Any, CultureInfo.InvariantCulture, out vr.From) ||
						!UInt32.TryParse(ss[1], NumberStyles.Any, CultureInfo.InvariantCulture, out vr.To)) {
						valueRanges = null;
						return NormalizeResult.NumericOverflow;
					}

					// A reversed range is rejected here rather than swapped.
					if (vr.From > vr.To) {
						valueRanges = null;
						return NormalizeResult.InvalidRange;
					}
				} else {
					if (!UInt32.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out vr.From)) {
						valueRanges = null;
						return NormalizeResult.NumericOverflow;
					}
					// A single value becomes a one-value range, so the same sort and merge handle
					// it.
					vr.To = vr.From;
				}

				valueRanges.Add(vr);
			}

			// With From ascending, any overlap in the list also shows between two adjacent
			// entries, so the loop below only compares neighbours.
			valueRanges.Sort(new ValueRangeComparer());

			// connect el and el+1
			// if (el.To >= el+1.From) error
			int pc = 0;
			// pc only moves on when no merge happened, because a freshly merged range may also
			// touch the next one.
			while (pc + 1 < valueRanges.Count) {
				// Equal or crossing bounds end the check. For (1,5),(3,3), 5 is not below 3, so
				// the result is Overlap.
				if (!(valueRanges[pc].To < valueRanges[pc + 1].From)) {
					return NormalizeResult.Overlap;
				}
				// Ranges that meet without a gap are joined. For example, (1,3),(4,6) becomes
				// (1,6) and the second entry is removed, so the result holds as few ranges as
				// possible.
				if (valueRanges[pc].To + 1 == valueRanges[pc + 1].From) {
					var vr = valueRanges[pc];
					vr.To = valueRanges[pc + 1].To;
					valueRanges[pc] = vr;
					valueRanges.RemoveAt(pc + 1);
				} else {
					++pc;
				}
			}

			// On success the list is sorted, free of overlaps, and at least one value is missing
			// between any two entries.
			return NormalizeResult.OK;
		}

		/// <summary>
		/// Normalizes a input string with signed value list information,
		/// connect joining value range in the list.
		/// </summary>
		/// <param name="valueList">the input string with the value list</param>
		/// <param name="valueRanges">the output list with value ranges sorted by valuerange.from</param>
		public static NormalizeResult NormalizeValueListInt64(string valueList, out List<Int64ValueRangeT> valueRanges) {
			valueRanges = new List<Int64ValueRangeT>();

			if (string.IsNullOrEmpty(valueList)) {
				return NormalizeResult.OK;
			}

			var str_arr = valueList.Split(" ".ToCharArray());

			foreach (var str in str_arr) {
				Int64ValueRangeT vr;

				// The minus sign does not clash with the ".." separator, so "-3..-1" splits into
				// "-3" and "-1".
				if (str.Contains("..")) {
					var ss = str.Split(new[] {".."}, StringSplitOptions.None);
					// The signed parse accepts bounds such as "-5"; a part too large for long, or
					// one that is not a number, gives NumericOverflow.
					if (!long.TryParse(ss[0], NumberStyles.Any, CultureInfo.InvariantCulture, out vr.From) ||
						!long.TryParse(ss[1], NumberStyles.Any, CultureInfo.InvariantCulture, out vr.To)) {
						valueRanges = null;
						return NormalizeResult.NumericOverflow;
					}

					if (vr.From > vr.To) {
						valueRanges = null;
						return NormalizeResult.InvalidRange;
					}
				} else {
					if (!long.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out vr.From)) {
						valueRanges = null;
						return NormalizeResult.NumericOverflow;
					}
					vr.To = vr.From;
				}

				valueRanges.Add(vr);
			}

			valueRanges.Sort(new ValueRangeComparerInt64());

			// connect el and el+1
			// if (el.To >= el+1.From) error
			int pc = 0;
			// Merging works as in the UInt32 version; on Overlap the output list is also set to
			// null.
			while (pc + 1 < valueRanges.Count) {
				if (!(valueRanges[pc].To < valueRanges[pc + 1].From)) {
					valueRanges = null;
					return NormalizeResult.Overlap;
				}
				if (valueRanges[pc].To + 1 == valueRanges[pc + 1].From) {
					var vr = valueRanges[pc];
					vr.To = valueRanges[pc + 1].To;
					valueRanges[pc] = vr;
					valueRanges.RemoveAt(pc + 1);
				} else {
					++pc;
				}
			}

			return NormalizeResult.OK;
		}

		/// <summary>
		/// Normalizes a input string with unsigned value list information,
		/// connect joining valuerange in the list.
		/// </summary>
		/// <param name="ValueList">the input string with the unsigned value list</param>
		/// <param name="ValueRanges">the output list with valueranges sorted by valuerange.from</param>
		public static NormalizeResult NormalizeValueListUInt64(string ValueList, out List<UInt64ValueRangeT> ValueRanges) {
			ValueRanges = new List<UInt64ValueRangeT>();

			if (string.IsNullOrEmpty(ValueList)) {
				return NormalizeResult.OK;
			}

			var str_arr = ValueList.Split(" ".ToCharArray());

			foreach (var str in str_arr) {
				UInt64ValueRangeT vr;

				if (str.Contains("..")) {
					var ss = str.Split(new[] {".."}, StringSplitOptions.None);
					// Parsed with the default integer style and the current culture, where the
					// UInt32 and Int64 versions pass NumberStyles.Any and the invariant culture.
					if (!UInt64.TryParse(ss[0], out vr.From) ||
						!UInt64.TryParse(ss[1], out vr.To)) {
						ValueRanges = null;
						return NormalizeResult.NumericOverflow;
					}

					if (vr.From > vr.To) {
						ValueRanges = null;
						return NormalizeResult.InvalidRange;
					}
				} else {
					if (!UInt64.TryParse(str, out vr.From)) {
						ValueRanges = null;
						return NormalizeResult.NumericOverflow;
					}
					vr.To = vr.From;
				}

				ValueRanges.Add(vr);
			}

			ValueRanges.Sort(new ValueRangeComparerUInt64());

			// connect el and el+1
			// if (el.To >= el+1.From) error
			int pc = 0;
			// Same neighbour merge as the UInt32 version, on UInt64 bounds.
			while (pc + 1 < ValueRanges.Count) {
				if (!(ValueRanges[pc].To < ValueRanges[pc + 1].From)) {
					ValueRanges = null;
					return NormalizeResult.Overlap;
				}
				if (ValueRanges[pc].To + 1 == ValueRanges[pc + 1].From) {
					var vr = ValueRanges[pc];
					vr.To = ValueRanges[pc + 1].To;
					ValueRanges[pc] = vr;
					ValueRanges.RemoveAt(pc + 1);
				} else {
					++pc;
				}
			}

			return NormalizeResult.OK;
		}

		/// <summary>
		/// Normalizes a input string with float32 value list information,
		/// checks the value ranges in the list for overlaps.
		/// </summary>
		/// <param name="valueList">the input string with the float32 value list</param>
		/// <param name="valueRanges">the output list with valueranges sorted by valuerange.from</param>
		public static NormalizeResult NormalizeValueListFloat32(string valueList, out List<Float32ValueRangeT> valueRanges) {
			valueRanges = new List<Float32ValueRangeT>();

			if (string.IsNullOrEmpty(valueList)) {
				return NormalizeResult.OK;
			}

			var str_arr = valueList.Split(" ".ToCharArray());

			foreach (var str in str_arr) {
				Float32ValueRangeT vr;

				if (str.Contains("..")) {
					var ss = str.Split(new[] { ".." }, StringSplitOptions.None);

					// OverflowException and FormatException are mapped to NumericOverflow.
					try {
						// XmlConvert reads the XML Schema float form: '.' is always the decimal
						// point, and INF, -INF and NaN are accepted, whatever the culture.
						vr.From = XmlConvert.ToSingle(ss[0]);
						vr.To = XmlConvert.ToSingle(ss[1]);
					} catch (Exception e) when (e is OverflowException || e is FormatException) {
						valueRanges = null;
						return NormalizeResult.NumericOverflow;
					}

					// Reversed float bounds are rejected, as in the integer versions.
					if (vr.From > vr.To) {
						valueRanges = null;
						return NormalizeResult.InvalidRange;
					}
				} else {
					try {
						vr.From = XmlConvert.ToSingle(str);
					} catch (Exception e) when (e is OverflowException || e is FormatException) {
						valueRanges = null;
						return NormalizeResult.NumericOverflow;
					}
					vr.To = vr.From;
				}

				valueRanges.Add(vr);
			}

			valueRanges.Sort(new ValueRangeComparerFloat32());

			// if (el.To >= el+1.From) error
			int pc = 0;
			// Float ranges are not merged, since they have no next value after To; the loop only
			// requires each range to end strictly below the next one's From. Example "1.5..2.5
			// 2.5": sorted to (1.5,2.5),(2.5,2.5), and 2.5 >= 2.5 gives Overlap.
			while (pc + 1 < valueRanges.Count) {
				if (valueRanges[pc].To >= valueRanges[pc + 1].From) {
					valueRanges = null;
					return NormalizeResult.Overlap;
				}

				++pc;
			}

			return NormalizeResult.OK;
		}

		/// <summary>
		/// Normalizes a input string with float64 value list information,
		/// checks the value ranges in the list for overlaps.
		/// </summary>
		/// <param name="valueList">the input string with the float64 value list</param>
		/// <param name="valueRanges">the output list with valueranges sorted by valuerange.from</param>
		public static NormalizeResult NormalizeValueListFloat64(string valueList, out List<Float64ValueRangeT> valueRanges) {
			valueRanges = new List<Float64ValueRangeT>();

			if (string.IsNullOrEmpty(valueList)) {
				return NormalizeResult.OK;
			}

			var str_arr = valueList.Split(" ".ToCharArray());

			foreach (var str in str_arr) {
				Float64ValueRangeT vr;

				if (str.Contains("..")) {
					var ss = str.Split(new[] { ".." }, StringSplitOptions.None);

					try {
						vr.From = XmlConvert.ToDouble(ss[0]);
						vr.To = XmlConvert.ToDouble(ss[1]);
					} catch (Exception e) when (e is OverflowException || e is FormatException) {
						valueRanges = null;
						return NormalizeResult.NumericOverflow;
					}

					if (vr.From > vr.To) {
						valueRanges = null;
						return NormalizeResult.InvalidRange;
					}
				} else {
					try {
						vr.From = XmlConvert.ToDouble(str);
					} catch (Exception e) when (e is OverflowException || e is FormatException) {
						valueRanges = null;
						return NormalizeResult.NumericOverflow;
					}
					vr.To = vr.From;
				}

				valueRanges.Add(vr);
			}

			valueRanges.Sort(new ValueRangeComparerFloat64());

			// if (el.To >= el+1.From) error
			int pc = 0;
			// Same strict-gap rule as in the float32 version.
			while (pc + 1 < valueRanges.Count) {
				if (valueRanges[pc].To >= valueRanges[pc + 1].From) {
					valueRanges = null;
					return NormalizeResult.Overlap;
				}

				++pc;
			}

			return NormalizeResult.OK;
		}

		/// <summary>
		/// Separates the value list of the attribute into single values.
		/// </summary>
		public List<uint> SeparateUnsignedValueList(XAttribute an, ReportStore store) {
			// Both arguments are required here. Normalizing through the reporting wrapper means a
			// faulty attribute is reported once and expands to an empty list.
			if (an == null) throw new ArgumentNullException("an");
			if (store == null) throw new ArgumentNullException("store");

			var ranges = NormalizeValueList(an, store);

			var ret = new List<uint>();
			// interpret according to the value ranges
			// datatype ist unsigned
			for (int i = 0; i < ranges.Count; i++) {
				// The loop breaks on equality after adding v, instead of testing v <= To, so a
				// range ending at UInt32.MaxValue stops there rather than wrapping v to 0. The
				// ranges arrive sorted and disjoint, so the values come out ascending with no
				// duplicates; (1,3),(7,7) gives 1,2,3,7.
				for (var v = ranges[i].From; ; v++) {
					ret.Add(v);
					if (v == ranges[i].To) {
						break;
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Checks the string against RegularExpressionUnsignedValueList first, so only digits, ".."
		/// and single spaces reach the loop. Null, empty or non-matching input throws instead of
		/// being reported. Unlike NormalizeValueList, this method accepts overlapping and reversed
		/// ranges.
		/// </summary>
		public static List<uint> SeparateUnsignedValueList(string values) {
			if (values == null) throw new ArgumentNullException("values");
			if (values.Length == 0) throw new ArgumentException("The parameter can not be empty.", "values");
			if (RegularExpressionUnsignedValueList.IsMatch(values) == false) throw new ArgumentException("Input parameter is invalid unsigned value list string.", "values");

			var unsigned_list = new List<string>(values.Split(" ".ToCharArray()));

			var ret = new List<uint>();
			foreach (var unsigned_str in unsigned_list) {
				const string operator_str = "..";
				var operator_pos = unsigned_str.IndexOf(operator_str, StringComparison.Ordinal);
				if (operator_pos != -1) {
					// pathological case, like range.
					var range_from_se = unsigned_str.Substring(0, operator_pos);
					// Adding 2 to operator_pos skips the two dots.
					var range_to_se = unsigned_str.Substring(operator_pos + 2);

					uint range_from, range_to;
					// A part too large for uint fails TryParse, and the whole token is then
					// skipped without any report.
					if (UInt32.TryParse(range_from_se, NumberStyles.Any, CultureInfo.InvariantCulture, out range_from) &&
						UInt32.TryParse(range_to_se, NumberStyles.Any, CultureInfo.InvariantCulture, out range_to)) {

						// Reversed bounds are accepted here: "5..2" yields 2,3,4,5.
						if (range_from > range_to) {
							// Swap the two values.
							var tmp = range_from;
							range_from = range_to;
							range_to = tmp;
						}

						for (var i = range_from; ; i++) {
							// Contains keeps each value once when ranges overlap; this costs a
							// linear search for every value.
							if (!ret.Contains(i)) {
								ret.Add(i);
							}
							// Breaking on equality lets a range ending at UInt32.MaxValue stop
							// without wrapping i to 0.
							if (i == range_to) {
								break;
							}
						}
					}
				} else {
					uint unsigned;
					if (UInt32.TryParse(unsigned_str, NumberStyles.Any, CultureInfo.InvariantCulture, out unsigned)) {
						if (!ret.Contains(unsigned)) {
							ret.Add(unsigned);
						}
					}
				}
			}

			ret.TrimExcess();

			// Values are collected in input order, so they are sorted here: "7 1..2" collects
			// 7,1,2 and returns 1,2,7.
			ret.Sort();

			return ret;
		}

		/// <summary>
		/// Runs the same checks and parses through the one-argument overload, then adds each
		/// default not already present. A null defaultvalues returns the parsed list unchanged.
		/// Example "3..4" with defaults {0,4} gives 0,3,4.
		/// </summary>
		public static List<uint> SeparateUnsignedValueList(string values, uint[] defaultvalues) {
			if (values == null) throw new ArgumentNullException("values");
			if (values.Length == 0) throw new ArgumentException("The parameter can not be empty.", "values");
			if (RegularExpressionUnsignedValueList.IsMatch(values) == false) throw new ArgumentException("Input parameter is invalid unsigned value list string.", "values");

			var unsigned_list = SeparateUnsignedValueList(values);

			if (defaultvalues == null) return unsigned_list;

			foreach (var unsigned in defaultvalues) {
				if (!unsigned_list.Contains(unsigned))
					unsigned_list.Add(unsigned);
			}

			unsigned_list.TrimExcess();

			unsigned_list.Sort();

			return unsigned_list;
		}

		/// <summary>
		/// The list is cast to List&lt;ValueRangeT&gt;, so another IList implementation throws
		/// InvalidCastException. It is also sorted in place, which changes the caller's order. The
		/// scan stops at the first range that starts above value, since every later range starts
		/// higher still.
		/// </summary>
		public static bool IsValueInValueList(uint value, IList<ValueRangeT> lattr) {
			var lattr2 = (List<ValueRangeT>) lattr;
			lattr2.Sort(new ValueRangeComparer());

			for (var i = 0; i < lattr2.Count; i++) {
				if (value < lattr2[i].From) {
					break;
				}

				// At this point From <= value, so value <= To means value lies inside this range.
				// For 4 in (1,3),(4,6), the first range fails this test and the second matches.
				if (value <= lattr2[i].To)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Returns false for a null or empty list. After the in-place sort, the last range's To is
		/// taken as the largest value, which holds for a normalized list whose ranges do not
		/// overlap. Example: (0,7),(10,20) with maxValue 15 gives true.
		/// </summary>
		public static bool DoesValueListExceedsMaximum(IList<ValueRangeT> lattr, uint maxValue) {
			// a value list is always smaller or equal the maximum value (that can be specified by the size of the target data element)

			if ((lattr == null) || (lattr.Count == 0)) return false;

			// Uses the same cast and in-place sort of the caller's list as IsValueInValueList.
			var lattr2 = (List<ValueRangeT>) lattr;
			lattr2.Sort(new ValueRangeComparer());

			if (maxValue < lattr2[lattr2.Count - 1].To)
				return true;

			return false;
		}
	}
}
