/*
 * Registers the "ztt" command, which collects the types in ZWLibrary.Test as tests and runs them.
 */
using System;
using System.Reflection;
using ZWTests;
using ZwSoft.ZwCAD.Runtime;

namespace ZWLibrary.Test
{
	class ZWLibrary_testSuite : T_TestSuite
	{

        [CommandMethod("ztt")]
        public static void ZTT()
        {
            ZWLibrary_testSuite ts = new ZWLibrary_testSuite();
            try
            {
                // Initialize must run first because it fills `_tests`, which Evaluate and Finalize
                // then use.
                ts.Initialize();
                ts.Evaluate();
                ts.Finalize();
            } 
            catch (Exception ex)
            {
                throw ex;
            }
        }

		/// <summary>
		/// Collects all tests in ZWLibrary.Test
		/// </summary>
		public override ErrorStatus Initialize()
		{
			Type[] typesInNamespace = GetTypesInNamespace(Assembly.GetExecutingAssembly(), "ZWLibrary.Test");
			for (int i = 0; i < typesInNamespace.Length; i++)
			{
				// The suite's own type is skipped, since it shares the namespace.
				if(typesInNamespace[i] != this.GetType())
					_tests.Add(typesInNamespace[i]);
			}

			return ErrorStatus.OK;
		}
	}
}
