using System;

using System.Runtime.InteropServices;

using System.Security;

namespace ZWLibrary
{


	public class ProgressBar
	{
		/// <summary>
		/// Устанавливает режим индикатора выполнения, т.е. mode&lt;&gt;0.
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="minpos"></param>
		/// <param name="maxpos"></param>
		/// <returns></returns>
		[DllImport("zwcad.exe", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl, EntryPoint = "?zcedSetStatusBarProgressMeter@@YAHPEB_WHH@Z")]
		[SuppressUnmanagedCodeSecurity]
		extern static int acedSetStatusBarProgressMeter(string msg, int minpos, int maxpos);

		/// <summary>
		/// Устанавливает текущее состояние. Возвращаемое значение: 0 - успешное выполнение.
		/// </summary>
		/// <param name="nPos"></param>
		/// <returns></returns>
		[DllImport("zwcad.exe", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?zcedSetStatusBarProgressMeterPos@@YAHH@Z")]
		[SuppressUnmanagedCodeSecurity]
		extern static int acedSetStatusBarProgressMeterPos(int nPos);

		/// <summary>
		/// Восстанавливает строку состояния, отображавшуюся до вызова ads_progress_meter(). Это восстановление также позволяет обновить строку состояния на новом значении.
		/// </summary>
		[DllImport("zwcad.exe", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?zcedSetStatusBarProgressMeterStop@@YAHXZ")]
		[SuppressUnmanagedCodeSecurity]
		extern static void acedRestoreStatusBar();


		#region data
		int _currentStep;

		DateTime _start;
		DateTime _stop;
		#endregion
		/// <summary>
		/// The meter range is 0..steps. The position starts at 0 and the timing starts here.
		/// </summary>
		public ProgressBar(string msg, int steps)
		{
			_currentStep = 0;
			acedSetStatusBarProgressMeter(msg, 0, steps);
			_start = DateTime.Now;
		}

		public void Step()
		{
			// Increments before sending, so the first Step shows 1.
			_currentStep++;
			acedSetStatusBarProgressMeterPos(_currentStep);
		}

		public void Step(int i)
		{
			// Sets the position and then Step adds one, so Step(5) shows 6.
			_currentStep = i;
			Step();
		}

		/// <summary>
		/// Must be called to restore the status bar. Duration is meaningful only after this.
		/// </summary>
		public void Stop()
		{
			acedRestoreStatusBar();
			_stop = DateTime.Now;
		}

		public TimeSpan Duration
		{
			get
			{
				// Wall-clock difference from DateTime.Now between construction and Stop.
				return _stop - _start;
			}
		}
	}
}
