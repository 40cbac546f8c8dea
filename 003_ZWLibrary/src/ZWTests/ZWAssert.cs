/*
 * Assertion helpers for the ZWTests suite: each check throws AssertFailed with a message showing
 * what was expected and what came, and the failure carries a ZwCAD ErrorStatus.
 */
using System;
using ZwSoft.ZwCAD.Runtime;

namespace ZWTests {
	/// <summary>
	/// Raised by a failing ZWAssert; the test suite reports it with the test's name and goes on.
	/// </summary>
	public class AssertFailed: System.Exception {
		public ErrorStatus Status { get; }
		/// <summary>
		/// Checks given no status fail with InvalidInput.
		/// </summary>
		public AssertFailed(string message, ErrorStatus status = ErrorStatus.InvalidInput) : base(message) {
			Status=status;
			}
		}

	public static class ZWAssert {
		public static void True(bool condition) {
			if(!condition) throw new AssertFailed("expected true");
			}
		public static void False(bool condition) {
			if(condition) throw new AssertFailed("expected false");
			}
		public static void True(bool condition, ErrorStatus status) {
			if(!condition) throw new AssertFailed("expected true", status);
			}
		public static void False(bool condition, ErrorStatus status) {
			if(condition) throw new AssertFailed("expected false", status);
			}
		/// <summary>
		/// The new modifier hides object.Equals(object, object), so ZWAssert.Equals(a, b) asserts
		/// instead of returning a bool; boxed values of different types differ, so Equals(1, 1.0)
		/// fails.
		/// </summary>
		public static new void Equals(object actual, object expected) {
			if(!object.Equals(actual, expected)) throw new AssertFailed("expected "+expected+", got "+actual);
			}
		public static void Equals(object actual, object expected, ErrorStatus status) {
			if(!object.Equals(actual, expected)) throw new AssertFailed("expected "+expected+", got "+actual, status);
			}
		/// <summary>
		/// A difference equal to the tolerance passes: Equals(1.5, 1.0, 0.5) tests 0.5 &gt; 0.5,
		/// which is false.
		/// </summary>
		public static void Equals(double actual, double expected, double tolerance) {
			if(Math.Abs(actual-expected)>tolerance) throw new AssertFailed("expected "+expected+" ± "+tolerance+", got "+actual);
			}
		public static void NotNull(object value) {
			if(value==null) throw new AssertFailed("expected a value, got null");
			}
		public static void IsOk(ErrorStatus status) {
			if(status!=ErrorStatus.OK) throw new AssertFailed("expected OK, got "+status, status);
			}
		/// <summary>
		/// Fails with the given status unless it is OK.
		/// </summary>
		public static void Error(ErrorStatus status) {
			// Same test as IsOk, but the message is only the status name.
			if(status!=ErrorStatus.OK) throw new AssertFailed(status.ToString(), status);
			}
		/// <summary>
		/// Null passes as well as the empty string.
		/// </summary>
		public static void IsEmptyString(string value) {
			if(!string.IsNullOrEmpty(value)) throw new AssertFailed("expected an empty string, got \""+value+"\"");
			}
		}
	}
