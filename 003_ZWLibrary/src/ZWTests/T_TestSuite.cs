using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ZwSoft.ZwCAD.Runtime;
using ZWLibrary;

namespace ZWTests {
	/// <summary>
	/// Runs each collected test case's Initialize, Evaluate and Finalize, prints each outcome and
	/// goes on after a failing one.
	/// </summary>
	public class T_TestSuite: T_TestCase {
		protected List<Type> _tests = new List<Type>();
		public int Passed { get; private set; }
		public int Failed { get; private set; }

		/// <summary>
		/// The test case classes declared in the namespace; nested and abstract types are left out.
		/// </summary>
		protected static Type[] GetTypesInNamespace(Assembly assembly, string nameSpace) {
			return assembly.GetTypes()
				.Where(t => t.Namespace==nameSpace && !t.IsNested && !t.IsAbstract && typeof(T_TestCase).IsAssignableFrom(t))
				.ToArray();
			}

		public override void Evaluate() {
			foreach(Type type in _tests) {
				string failure = Run(type);
				ZWPrinter.Print("\n"+type.Name+": "+(failure==null ? "OK" : "FAILED "+failure));
				if(failure==null) Passed++; else Failed++;
				}
			ZWPrinter.Print("\n"+Passed+" passed, "+Failed+" failed\n");
			}

		static string Run(Type type) {
			T_TestCase test;
			try {
				test = (T_TestCase)Activator.CreateInstance(type, true);
			} catch(System.Exception e) {
				return "(create) "+(e.InnerException ?? e).Message;
				}
			string failure = Step("Initialize", () => Check(test.Initialize()));
			if(failure==null) failure = Step("Evaluate", test.Evaluate);
			string end = Step("Finalize", () => Check(test.Finalize()));
			return failure ?? end;
			}
		static void Check(ErrorStatus status) {
			if(status!=ErrorStatus.OK) throw new AssertFailed(status.ToString(), status);
			}
		static string Step(string name, Action step) {
			try {
				step();
				return null;
			} catch(System.Exception e) {
				if(e is TargetInvocationException && e.InnerException!=null) e = e.InnerException;
				return "("+name+") "+(e is AssertFailed ? e.Message : e.GetType().Name+": "+e.Message);
				}
			}
		}
	}
