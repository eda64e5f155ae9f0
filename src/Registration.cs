/*
 * Works out whether the add-in may run by passing the stored license key to TAPCore.LicenseState
 * and keeping the result in static flags. AllowExecution is the gate. Once the add-in is licensed
 * or in trial, it returns true without checking again. Otherwise it reloads the key. If the add-in
 * is still unlicensed, it shows the registration form, reloads the key once more and turns off
 * further prompting. UpdateLicenseState is the only method that sets the flags and LicensedTo, and
 * RegistrationDialog reads the mState left by the update that runs before it.
 */
using System;
using System.Text;

namespace TALibProExcel
{
	internal static class Registration
	{
		private static bool mLicensed = false;
		private static bool mTrialState = false;
		/// <summary>
		/// Cleared after the first prompt, so later unlicensed calls return false without showing
		/// the form again.
		/// </summary>
		private static bool mAllowRegistration = true;
		private static string mLicensedTo;
		/// <summary>
		/// Last LicenseState result: negative means licensed, zero means neither licensed nor
		/// trial, positive means trial.
		/// </summary>
		private static int mState;

		public static string LicensedTo
		{
			get
			{
				return mLicensedTo;
			}
		}


		/// <summary>
		/// True only while the last check reported trial state.
		/// </summary>
		internal static bool LimitInput()
		{
            return mTrialState;
		}

		/// <summary>
		/// Return true if execution is allowed to go on.
		/// </summary>
		internal static bool AllowExecution()
		{
			if(mTrialState ||mLicensed)
			{
				return true;
			}
			if(!mAllowRegistration)
			{
				return false;
			}
			// The key on disk may have changed since the last check, so it is reloaded before any
			// prompt.
			UpdateLicenseState();
			if(mLicensed)
			{
				return true;
			}
			RegistrationDialog();
			// The key is read again after the modal form closes so that a key entered there is
			// picked up.
			UpdateLicenseState();
			mAllowRegistration = false;
			return ( mTrialState || mLicensed );
		}

		private static void UpdateLicenseState()
		{
			RegistrationSettings settings = RegistrationSettings.Load();
			// The sign of the result picks the branch, for example -1 sets licensed, 0 sets
			// neither flag and 3 sets trial.
			mState = TAPInternal.TAPCore.LicenseState(settings.LicenseKey);
			if(mState < 0)
			{
				mLicensed = true;
				mTrialState = false;
				mLicensedTo = TAPInternal.TAPCore.Convert("mcyob1YeO0PTFgfiqjzScg==") + TAPInternal.TAPCore.Licensee;
			}
			else if(mState == 0)
			{
				mLicensed = false;
				mTrialState = false;
				mLicensedTo = TAPInternal.TAPCore.Convert("aJrj/SYTZbgqOerpII1BkP05tKpa2Fj4DP48rvf1pA4=");
			}
			else
			{
				mLicensed = false;
				mTrialState = true;
				mLicensedTo = TAPInternal.TAPCore.Convert("uoqJZN/Pkz8x8oEB5DbaB61ab91M/vJH");
			}
		}

		private static void RegistrationDialog()
		{
		    StringBuilder dialogText = new StringBuilder();
			// The message is built from mState. For a state above 1 the number comes first, so
			// mState 5 starts the text with "5 ".
			if(mState == 0)
			{
				dialogText.Append( TAPInternal.TAPCore.Convert("6vFp4CoomnGYYo0L8/ry/xMGrKKZAMN0hOfNkCQISIo=") );
				dialogText.Append("\n");
				dialogText.Append( TAPInternal.TAPCore.Convert("jwogw1OLZWdKMK3j3yHszcV71J5clM51xRBPpDcppq4=") );
				dialogText.Append("\n");
				dialogText.Append( TAPInternal.TAPCore.Convert("O8nQaE5LgxU/VTyB0tZchX65izQ+IGOzoqmjnIMqBPw=") );
				dialogText.Append("\n");
			}
			else 
			{
				if(mState == 1)
				{
					dialogText.Append( TAPInternal.TAPCore.Convert("FC0HIJ4JeAHDVsJGHL1b3G7g40v8U0TJsEOCsu0Bv93O+G/VdODaIg==") );
					dialogText.Append("\n");
				}
				else if( mState > 1 )
				{
					dialogText.AppendFormat("{0} ",mState);
					dialogText.AppendFormat( TAPInternal.TAPCore.Convert("DsG3XOW/MpZ032+9kFHun6Zxd2+qyFitAfB0DQs9aLE="), new object[]{} );
					dialogText.Append("\n");
				}
				dialogText.Append( TAPInternal.TAPCore.Convert("wYutFnmCLhC26sltI7/oORukIeTlaYg9GuS+JpcYxxbb24qWvyruCxFdzPCSGmAn") );
				dialogText.Append("\n");
				dialogText.Append( TAPInternal.TAPCore.Convert("Lq62CxZ+R99TUfLV6wVZJiW+0Ry1lq9NCRkoSMJyrr4dfOMQ4bILxkYIfxifZYet") );
			}
			// mState is passed along so the form can react to the same state that chose the text.
			RegistrationForm dialog = new RegistrationForm(dialogText.ToString(),mState);
			dialog.ShowDialog();
		}
	}

}
