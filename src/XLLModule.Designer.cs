namespace TALibProExcel
{
  public partial class XLLModule : AddinExpress.MSO.ADXXLLModule
  {
    public Excel._Application ExcelApp
    {
      get {
        return this.HostApplication as Excel._Application;
      }
    }

    private void XLLModule_OnInitialize(object sender, System.EventArgs e)
    {
    LoadConfig();
    this.AddTAPInterface();
mTA_Func_VERSION = new AddinExpress.MSO.ADXExcelFunctionDescriptor(components);
mTA_Func_VERSION.FunctionName = "TA_VERSION";
mTA_Func_VERSION.Description = "Return a string representing the TA-Lib version (Note: the parameter is ignored)";
mTA_Func_VERSION.IsVolatile = true;
mTA_Category_Utilities.FunctionDescriptors.Add(mTA_Func_VERSION);

    }

    private static bool mCalculationOrderTopToBottom = true;
    private static bool mLoadConfigDone = false;

    internal static partial class XLLContainer
    {
      internal static XLLModule Module
      {
        get { return AddinExpress.MSO.ADXXLLModule.CurrentInstance as XLLModule; }
      }

      private static System.Version mVersion;
      private static string mVersionString;

      public static string TA_VERSION(object arg)
      {
        if (mVersion == null)
        {
          System.Type type = System.Type.GetType("TALibProExcel.XLLModule");
          System.Reflection.Assembly assembly = System.Reflection.Assembly.GetAssembly(type);
          System.Reflection.AssemblyName assemblyName = assembly.GetName();
          mVersion = assemblyName.Version;

          mVersionString = string.Format("{0} {1} Build #{2}", "TA-Lib Pro", mVersion.ToString(2), mVersion.Build);
        }

        return mVersionString;
      }

      #region AD_ACCBANDS
      public static object[,] TA_ACCBANDS(object[] HighRange, object[] LowRange, object[] CloseRange, [System.Runtime.InteropServices.Optional] object TimePeriod)
      {
        int inTimePeriod;
        if (!Utilities.ConvertParamToInt(TimePeriod, 20, out inTimePeriod))
        {
          object[,] error = new object[1, 1];
          error[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
          return error;
        }

        bool topToBottom = XLLModule.CalculationOrderTopToBottom;
        if (topToBottom == false)
        {
          System.Array.Reverse(HighRange);
          System.Array.Reverse(LowRange);
          System.Array.Reverse(CloseRange);
        }

        Locks.AcquireByUDF();

        try {
          int lookBack = TAPInternal.TAPCore.AccbandsLookback(inTimePeriod);
        int nbArray = 3;
        int numCols = 3;
        int startIdx;
        int endIdx;
        int inUsePeriod;
        int inArrayLen;
        bool retValue = Utilities.CalculateIO(nbArray, lookBack, out startIdx, out inArrayLen, out endIdx, out inUsePeriod, new object[][] { HighRange, LowRange, CloseRange });
        if (retValue)
        {
          object[,] outArray = new object[inArrayLen, numCols];

          int resultCount = inArrayLen - inUsePeriod;
          for (int i = 0; i < inUsePeriod; i++)
          {
            for (int j = 0; j < outArray.GetLength(1); j++)
            {
              outArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
            }
          }
          for (int i = inUsePeriod + resultCount; i < inArrayLen; i++)
          {
            for (int j = 0; j < outArray.GetLength(1); j++)
            {
              outArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
            }
          }

          if (resultCount == 0)
          {
            return outArray;
          }

          int outBegIdx2 = 0, outNbElements2 = 0;

          bool tempRetValue = TAPInternal.TAPCore.Accbands(startIdx, endIdx, inUsePeriod, inTimePeriod, outArray, ref outBegIdx2, ref outNbElements2, new object[][] { HighRange, LowRange, CloseRange });

          if (outNbElements2 != resultCount)
          {
            for (int i = inUsePeriod + outNbElements2; i < inUsePeriod + resultCount; i++)
            {
              for (int j = 0; j < outArray.GetLength(1); j++)
              {
                outArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
              }
            }
          }

          if (tempRetValue)
          {
            if (topToBottom == false)
            {
              for (int i = 0; i < numCols; i++)
              {
                for (int j = 0; j < inArrayLen / 2; j++)
                {
                  object temp = outArray[inArrayLen - j - 1, i];
                  outArray[inArrayLen - j - 1, i] = outArray[j, i];
                  outArray[j, i] = temp;
                }
              }
            }

            return outArray;
          }
        }

        object[,] error = new object[1, 1];
        error[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
        return error;
        }
        finally {
          Locks.ReleaseByUDF();
        }
      }
      #endregion

      #region AD_ACOS
      public static object[,] TA_ACOS(object[] InputRange)
      {
        bool topToBottom = XLLModule.CalculationOrderTopToBottom;
        if (topToBottom == false)
        {
          System.Array.Reverse(InputRange);
        }

        Locks.AcquireByUDF();

        try {
          int lookBack = TAPInternal.TAPCore.AcosLookback();
        int nbArray = 1;
        int numCols = 1;
        int startIdx;
        int endIdx;
        int inUsePeriod;
        int inArrayLen;
        bool retValue = Utilities.CalculateIO(nbArray, lookBack, out startIdx, out inArrayLen, out endIdx, out inUsePeriod, new object[][] { InputRange });
        if (retValue)
        {
          object[,] outArray = new object[inArrayLen, numCols];

          int resultCount = inArrayLen - inUsePeriod;
          for (int i = 0; i < inUsePeriod; i++)
          {
            for (int j = 0; j < outArray.GetLength(1); j++)
            {
              outArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
            }
          }
          for (int i = inUsePeriod + resultCount; i < inArrayLen; i++)
          {
            for (int j = 0; j < outArray.GetLength(1); j++)
            {
              outArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
            }
          }

          if (resultCount == 0)
          {
            return outArray;
          }

          int outBegIdx2 = 0, outNbElements2 = 0;

          bool tempRetValue = TAPInternal.TAPCore.Acos(startIdx, endIdx, inUsePeriod, outArray, ref outBegIdx2, ref outNbElements2, new object[][] { InputRange });

          if (outNbElements2 != resultCount)
          {
            for (int i = inUsePeriod + outNbElements2; i < inUsePeriod + resultCount; i++)
            {
              for (int j = 0; j < outArray.GetLength(1); j++)
              {
                outArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
              }
            }
          }

          if (tempRetValue)
          {
            if (topToBottom == false)
            {
              for (int i = 0; i < numCols; i++)
              {
                for (int j = 0; j < inArrayLen / 2; j++)
                {
                  object temp = outArray[inArrayLen - j - 1, i];
                  outArray[inArrayLen - j - 1, i] = outArray[j, i];
                  outArray[j, i] = temp;
                }
              }
            }

            return outArray;
          }
        }

        object[,] error = new object[1, 1];
        error[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
        return error;
        }
        finally {
          Locks.ReleaseByUDF();
        }
      }
      #endregion

      #region AD_AD
      public static object[,] TA_AD(object[] HighRange, object[] LowRange, object[] CloseRange, object[] VolumeRange)
      {
        bool topToBottom = XLLModule.CalculationOrderTopToBottom;
        if (topToBottom == false)
        {
          System.Array.Reverse(HighRange);
          System.Array.Reverse(LowRange);
          System.Array.Reverse(CloseRange);
          System.Array.Reverse(VolumeRange);
        }

        Locks.AcquireByUDF();

        try {
          int lookBack = TAPInternal.TAPCore.AdLookback();
        int nbArray = 4;
        int numCols = 1;
        int startIdx;
        int endIdx;
        int inUsePeriod;
        int inArrayLen;
        bool retValue = Utilities.CalculateIO(nbArray, lookBack, out startIdx, out inArrayLen, out endIdx, out inUsePeriod, new object[][] { HighRange, LowRange, CloseRange, VolumeRange });
        if (retValue)
        {
          object[,] outArray = new object[inArrayLen, numCols];

          int resultCount = inArrayLen - inUsePeriod;
          for (int i = 0; i < inUsePeriod; i++)
          {
            for (int j = 0; j < outArray.GetLength(1); j++)
            {
              outArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
            }
          }
          for (int i = inUsePeriod + resultCount; i < inArrayLen; i++)
          {
            for (int j = 0; j < outArray.GetLength(1); j++)
            {
              outArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
            }
          }

          if (resultCount == 0)
          {
            return outArray;
          }

          int outBegIdx2 = 0, outNbElements2 = 0;

          bool tempRetValue = TAPInternal.TAPCore.Ad(startIdx, endIdx, inUsePeriod, outArray, ref outBegIdx2, ref outNbElements2, new object[][] { HighRange, LowRange, CloseRange, VolumeRange });

          if (outNbElements2 != resultCount)
          {
            for (int i = inUsePeriod + outNbElements2; i < inUsePeriod + resultCount; i++)
            {
              for (int j = 0; j < outArray.GetLength(1); j++)
              {
                outArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
              }
            }
          }

          if (tempRetValue)
          {
            if (topToBottom == false)
            {
              for (int i = 0; i < numCols; i++)
              {
                for (int j = 0; j < inArrayLen / 2; j++)
                {
                  object temp = outArray[inArrayLen - j - 1, i];
                  outArray[inArrayLen - j - 1, i] = outArray[j, i];
                  outArray[j, i] = temp;
                }
              }
            }

            return outArray;
          }
        }

        object[,] error = new object[1, 1];
        error[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
        return error;
        }
        finally {
          Locks.ReleaseByUDF();
        }
      }
      #endregion

      #region AD_ADD
      public static object[,] TA_ADD(object[] InputRange1, object[] InputRange2)
      {
        bool topToBottom = XLLModule.CalculationOrderTopToBottom;
        if (topToBottom == false)
        {
          System.Array.Reverse(InputRange1);
          System.Array.Reverse(InputRange2);
        }

        Locks.AcquireByUDF();

        try {
          int lookBack = TAPInternal.TAPCore.AddLookback();
        int nbArray = 2;
        int numCols = 1;
        int startIdx;
        int endIdx;
        int inUsePeriod;
        int inArrayLen;
        bool retValue = Utilities.CalculateIO(nbArray, lookBack, out startIdx, out inArrayLen, out endIdx, out inUsePeriod, new object[][] { InputRange1, InputRange2 });
        if (retValue)
        {
          object[,] outArray = new object[inArrayLen, numCols];

          int resultCount = inArrayLen - inUsePeriod;
          for (int i = 0; i < inUsePeriod; i++)
          {
            for (int j = 0; j < outArray.GetLength(1); j++)
            {
              outArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
            }
          }
          for (int i = inUsePeriod + resultCount; i < inArrayLen; i++)
          {
            for (int j = 0; j < outArray.GetLength(1); j++)
            {
              outArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
            }
          }

          if (resultCount == 0)
          {
            return outArray;
          }

          int outBegIdx2 = 0, outNbElements2 = 0;

          bool tempRetValue = TAPInternal.TAPCore.Add(startIdx, endIdx, inUsePeriod, outArray, ref outBegIdx2, ref outNbElements2, new object[][] { InputRange1, InputRange2 });

          if (outNbElements2 != resultCount)
          {
            for (int i = inUsePeriod + outNbElements2; i < inUsePeriod + resultCount; i++)
            {
              for (int j = 0; j < outArray.GetLength(1); j++)
              {
                outArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
              }
            }
          }

          if (tempRetValue)
          {
            if (topToBottom == false)
            {
              for (int i = 0; i < numCols; i++)
              {
                for (int j = 0; j < inArrayLen / 2; j++)
                {
                  object temp = outArray[inArrayLen - j - 1, i];
                  outArray[inArrayLen - j - 1, i] = outArray[j, i];
                  outArray[j, i] = temp;
                }
              }
            }

            return outArray;
          }
        }

        object[,] error = new object[1, 1];
        error[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
        return error;
        }
        finally {
          Locks.ReleaseByUDF();
        }
      }
      #endregion

      #region AD_ADOSC
      public static object[,] TA_ADOSC(object[] HighRange, object[] LowRange, object[] CloseRange, object[] VolumeRange, [System.Runtime.InteropServices.Optional] object FastPeriod, [System.Runtime.InteropServices.Optional] object SlowPeriod)
      {
        int inFastPeriod;
        if (!Utilities.ConvertParamToInt(FastPeriod, 3, out inFastPeriod))
        {
          object[,] error = new object[1, 1];
          error[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
          return error;
        }

        int inSlowPeriod;
        if (!Utilities.ConvertParamToInt(SlowPeriod, 10, out inSlowPeriod))
        {
          object[,] error = new object[1, 1];
          error[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
          return error;
        }

        bool topToBottom = XLLModule.CalculationOrderTopToBottom;
        if (topToBottom == false)
        {
          System.Array.Reverse(HighRange);
          System.Array.Reverse(LowRange);
          System.Array.Reverse(CloseRange);
          System.Array.Reverse(VolumeRange);
        }

        Locks.AcquireByUDF();

        try {
          int lookBack = TAPInternal.TAPCore.AdOscLookback(inFastPeriod, inSlowPeriod);
        int nbArray = 4;
        int numCols = 1;
        int startIdx;
        int endIdx;
        int inUsePeriod;
        int inArrayLen;
        bool retValue = Utilities.CalculateIO(nbArray, lookBack, out startIdx, out inArrayLen, out endIdx, out inUsePeriod, new object[][] { HighRange, LowRange, CloseRange, VolumeRange });
        if (retValue)
        {
          object[,] outArray = new object[inArrayLen, numCols];

          int resultCount = inArrayLen - inUsePeriod;
          for (int i = 0; i < inUsePeriod; i++)
          {
            for (int j = 0; j < outArray.GetLength(1); j++)
            {
              outArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
            }
          }
          for (int i = inUsePeriod + resultCount; i < inArrayLen; i++)
          {
            for (int j = 0; j < outArray.GetLength(1); j++)
            {
              outArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
            }
          }

          if (resultCount == 0)
          {
            return outArray;
          }

          int outBegIdx2 = 0, outNbElements2 = 0;

          bool tempRetValue = TAPInternal.TAPCore.AdOsc(startIdx, endIdx, inUsePeriod, inFastPeriod, inSlowPeriod, outArray, ref outBegIdx2, ref outNbElements2, new object[][] { HighRange, LowRange, CloseRange, VolumeRange });

          if (outNbElements2 != resultCount)
          {
            for (int i = inUsePeriod + outNbElements2; i < inUsePeriod + resultCount; i++)
            {
              for (int j = 0; j < outArray.GetLength(1); j++)
              {
                outArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
              }
            }
          }

          if (tempRetValue)
          {
            if (topToBottom == false)
            {
              for (int i = 0; i < numCols; i++)
              {
                for (int j = 0; j < inArrayLen / 2; j++)
                {
                  object temp = outArray[inArrayLen - j - 1, i];
                  outArray[inArrayLen - j - 1, i] = outArray[j, i];
                  outArray[j, i] = temp;
                }
              }
            }

            return outArray;
          }
        }

        object[,] error = new object[1, 1];
        error[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
        return error;
        }
        finally {
          Locks.ReleaseByUDF();
        }
      }
      #endregion

      #region AD_ADX
      public static object[,] TA_ADX(object[] HighRange, object[] LowRange, object[] CloseRange, [System.Runtime.InteropServices.Optional] object TimePeriod)
      {
        int inTimePeriod;
        if (!Utilities.ConvertParamToInt(TimePeriod, 14, out inTimePeriod))
        {
          object[,] error = new object[1, 1];
          error[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
          return error;
        }

        bool topToBottom = XLLModule.CalculationOrderTopToBottom;
        if (topToBottom == false)
        {
          System.Array.Reverse(HighRange);
          System.Array.Reverse(LowRange);
          System.Array.Reverse(CloseRange);
        }

        Locks.AcquireByUDF();

        try {
          int lookBack = TAPInternal.TAPCore.AdxLookback(inTimePeriod);
        int nbArray = 3;
        int numCols = 1;
        int startIdx;
        int endIdx;
        int inUsePeriod;
        int inArrayLen;
        bool retValue = Utilities.CalculateIO(nbArray, lookBack, out startIdx, out inArrayLen, out endIdx, out inUsePeriod, new object[][] { HighRange, LowRange, CloseRange });
        if (retValue)
        {
          object[,] outArray = new object[inArrayLen, numCols];

          int resultCount = inArrayLen - inUsePeriod;
          for (int i = 0; i < inUsePeriod; i++)
          {
            for (int j = 0; j < outArray.GetLength(1); j++)
            {
              outArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
            }
          }
          for (int i = inUsePeriod + resultCount; i < inArrayLen; i++)
          {
            for (int j = 0; j < outArray.GetLength(1); j++)
            {
              outArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
            }
          }

          if (resultCount == 0)
          {
            return outArray;
          }

          int outBegIdx2 = 0, outNbElements2 = 0;

          bool tempRetValue = TAPInternal.TAPCore.Adx(startIdx, endIdx, inUsePeriod, inTimePeriod, outArray, ref outBegIdx2, ref outNbElements2, new object[][] { HighRange, LowRange, CloseRange });

          if (outNbElements2 != resultCount)
          {
            for (int i = inUsePeriod + outNbElements2; i < inUsePeriod + resultCount; i++)
            {
              for (int j = 0; j < outArray.GetLength(1); j++)
              {
                outArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
              }
            }
          }

          if (tempRetValue)
          {
            if (topToBottom == false)
            {
              for (int i = 0; i < numCols; i++)
              {
                for (int j = 0; j < inArrayLen / 2; j++)
                {
                  object temp = outArray[inArrayLen - j - 1, i];
                  outArray[inArrayLen - j - 1, i] = outArray[j, i];
                  outArray[j, i] = temp;
                }
              }
            }

            return outArray;
          }
        }

        object[,] error = new object[1, 1];
        error[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
        return error;
        }
        finally {
          Locks.ReleaseByUDF();
        }
      }
      #endregion

      #region AD_ADXR
      public static object[,] TA_ADXR(object[] HighRange, object[] LowRange, object[] CloseRange, [System.Runtime.InteropServices.Optional] object TimePeriod)
      {
        int inTimePeriod;
        if (!Utilities.ConvertParamToInt(TimePeriod, 14, out inTimePeriod))
        {
          object[,] error = new object[1, 1];
          error[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
          return error;
        }

        bool topToBottom = XLLModule.CalculationOrderTopToBottom;
        if (topToBottom == false)
        {
          System.Array.Reverse(HighRange);
          System.Array.Reverse(LowRange);
          System.Array.Reverse(CloseRange);
        }

        Locks.AcquireByUDF();

        try {
          int lookBack = TAPInternal.TAPCore.AdxrLookback(inTimePeriod);
        int nbArray = 3;
        int numCols = 1;
        int startIdx;
        int endIdx;
        int inUsePeriod;
        int inArrayLen;
        bool retValue = Utilities.CalculateIO(nbArray, lookBack, out startIdx, out inArrayLen, out endIdx, out inUsePeriod, new object[][] { HighRange, LowRange, CloseRange });
        if (retValue)
        {
          object[,] outArray = new object[inArrayLen, numCols];

          int resultCount = inArrayLen - inUsePeriod;
          for (int i = 0; i < inUsePeriod; i++)
          {
            for (int j = 0; j < outArray.GetLength(1); j++)
            {
              outArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
            }
          }
          for (int i = inUsePeriod + resultCount; i < inArrayLen; i++)
          {
            for (int j = 0; j < outArray.GetLength(1); j++)
            {
              outArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
            }
          }

          if (resultCount == 0)
          {
            return outArray;
          }

          int outBegIdx2 = 0, outNbElements2 = 0;

          bool tempRetValue = TAPInternal.TAPCore.Adxr(startIdx, endIdx, inUsePeriod, inTimePeriod, outArray, ref outBegIdx2, ref outNbElements2, new object[][] { HighRange, LowRange, CloseRange });

          if (outNbElements2 != resultCount)
          {
            for (int i = inUsePeriod + outNbElements2; i < inUsePeriod + resultCount; i++)
            {
              for (int j = 0; j < outArray.GetLength(1); j++)
              {
                outArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
              }
            }
          }

          if (tempRetValue)
          {
            if (topToBottom == false)
            {
              for (int i = 0; i < numCols; i++)
              {
                for (int j = 0; j < inArrayLen / 2; j++)
                {
                  object temp = outArray[inArrayLen - j - 1, i];
                  outArray[inArrayLen - j - 1, i] = outArray[j, i];
                  outArray[j, i] = temp;
                }
              }
            }

            return outArray;
          }
        }

        object[,] error = new object[1, 1];
        error[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
        return error;
        }
        finally {
          Locks.ReleaseByUDF();
        }
      }
      #endregion

      #region AD_APO
      public static object[,] TA_APO(object[] InputRange, [System.Runtime.InteropServices.Optional] object FastPeriod, [System.Runtime.InteropServices.Optional] object SlowPeriod, [System.Runtime.InteropServices.Optional] object MAType)
      {
        int inFastPeriod;
        if (!Utilities.ConvertParamToInt(FastPeriod, 12, out inFastPeriod))
        {
          object[,] error = new object[1, 1];
          error[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
          return error;
        }

        int inSlowPeriod;
        if (!Utilities.ConvertParamToInt(SlowPeriod, 26, out inSlowPeriod))
        {
          object[,] error = new object[1, 1];
          error[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
          return error;
        }

        int inME_Type;
        if (!Utilities.ConvertMATypeToInt(MAType, 0, out inME_Type))
        {
          object[,] error = new object[1, 1];
          error[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
          return error;
        }

        bool topToBottom = XLLModule.CalculationOrderTopToBottom;
        if (topToBottom == false)
        {
          System.Array.Reverse(InputRange);
        }

        Locks.AcquireByUDF();

        try {
          int lookBack = TAPInternal.TAPCore.ApoLookback(inFastPeriod, inSlowPeriod, inME_Type);
        int nbArray = 1;
        int numCols = 1;
        int startIdx;
        int endIdx;
        int inUsePeriod;
        int inArrayLen;
        bool retValue = Utilities.CalculateIO(nbArray, lookBack, out startIdx, out inArrayLen, out endIdx, out inUsePeriod, new object[][] { InputRange });
        if (retValue)
        {
          object[,] outArray = new object[inArrayLen, numCols];

          int resultCount = inArrayLen - inUsePeriod;
          for (int i = 0; i < inUsePeriod; i++)
          {
            for (int j = 0; j < outArray.GetLength(1); j++)
            {
              outArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
            }
          }
          for (int i = inUsePeriod + resultCount; i < inArrayLen; i++)
          {
            for (int j = 0; j < outArray.GetLength(1); j++)
            {
              outArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
            }
          }

          if (resultCount == 0)
          {
            return outArray;
          }

          int outBegIdx2 = 0, outNbElements2 = 0;

          bool tempRetValue = TAPInternal.TAPCore.Apo(startIdx, endIdx, inUsePeriod, inFastPeriod, inSlowPeriod, inME_Type, outArray, ref outBegIdx2, ref outNbElements2, new object[][] { InputRange });

          if (outNbElements2 != resultCount)
          {
            for (int i = inUsePeriod + outNbElements2; i < inUsePeriod + resultCount; i++)
            {
              for (int j = 0; j < outArray.GetLength(1); j++)
              {
                outArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
              }
            }
          }

          if (tempRetValue)
          {
            if (topToBottom == false)
            {
              for (int i = 0; i < numCols; i++)
              {
                for (int j = 0; j < inArrayLen / 2; j++)
                {
                  object temp = outArray[inArrayLen - j - 1, i];
                  outArray[inArrayLen - j - 1, i] = outArray[j, i];
                  outArray[j, i] = temp;
                }
              }
            }

            return outArray;
          }
        }

        object[,] error = new object[1, 1];
        error[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
        return error;
        }
        finally {
          Locks.ReleaseByUDF();
        }
      }
      #endregion

      #region AD_AROON
      public static object[,] TA_AROON(object[] HighRange, object[] LowRange, [System.Runtime.InteropServices.Optional] object TimePeriod)
      {
        int inTimePeriod;
        if (!Utilities.ConvertParamToInt(TimePeriod, 14, out inTimePeriod))
        {
          object[,] error = new object[1, 1];
          error[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
          return error;
        }

        bool topToBottom = XLLModule.CalculationOrderTopToBottom;
        if (topToBottom == false)
        {
          System.Array.Reverse(HighRange);
          System.Array.Reverse(LowRange);
        }

        Locks.AcquireByUDF();

        try {
          int lookBack = TAPInternal.TAPCore.AroonLookback(inTimePeriod);
        int nbArray = 2;
        int numCols = 2;
        int startIdx;
        int endIdx;
        int inUsePeriod;
        int inArrayLen;
        bool retValue = Utilities.CalculateIO(nbArray, lookBack, out startIdx, out inArrayLen, out endIdx, out inUsePeriod, new object[][] { HighRange, LowRange });
        if (retValue)
        {
          object[,] outArray = new object[inArrayLen, numCols];

          int resultCount = inArrayLen - inUsePeriod;
          for (int i = 0; i < inUsePeriod; i++)
          {
            for (int j = 0; j < outArray.GetLength(1); j++)
            {
              outArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
            }
          }
          for (int i = inUsePeriod + resultCount; i < inArrayLen; i++)
          {
            for (int j = 0; j < outArray.GetLength(1); j++)
            {
              outArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
            }
          }

          if (resultCount == 0)
          {
            return outArray;
          }

          int outBegIdx2 = 0, outNbElements2 = 0;

          bool tempRetValue = TAPInternal.TAPCore.Aroon(startIdx, endIdx, inUsePeriod, inTimePeriod, outArray, ref outBegIdx2, ref outNbElements2, new object[][] { HighRange, LowRange });

          if (outNbElements2 != resultCount)
          {
            for (int i = inUsePeriod + outNbElements2; i < inUsePeriod + resultCount; i++)
            {
              for (int j = 0; j < outArray.GetLength(1); j++)
              {
                outArray[i, j] = AddinExpress.MSO.ADXExcelError.xlErrNA;
              }
            }
          }

          if (tempRetValue)
          {
            if (topToBottom == false)
            {
              for (int i = 0; i < numCols; i++)
              {
                for (int j = 0; j < inArrayLen / 2; j++)
                {
                  object temp = outArray[inArrayLen - j - 1, i];
                  outArray[inArrayLen - j - 1, i] = outArray[j, i];
                  outArray[j, i] = temp;
                }
              }
            }

            return outArray;
          }
        }

        object[,] error = new object[1, 1];
        error[0, 0] = AddinExpress.MSO.ADXExcelError.xlErrValue;
        return error;
        }
        finally {
          Locks.ReleaseByUDF();
        }
      }
      #endregion

    }
  }
}
