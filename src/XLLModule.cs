/*
 * Declares the Add-in Express XLL module that describes a library of Excel worksheet functions:
 * eleven function categories, one function descriptor per worksheet function, and one parameter
 * descriptor per argument of each function. XLLModule is partial, derives from ADXXLLModule and is
 * exposed to COM through ComVisible(true). The fields follow one naming rule. Each function
 * descriptor mTA_Func_X comes right before its own mTA_Param_X_* descriptors, so a function's
 * argument list can be found from its prefix alone. Fields are ordered by function name, except
 * that SKIP and SKIPIF come before SIN and VERSION comes last.
 */
namespace TALibProExcel
{
    using AddinExpress.MSO;
    using Excel;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    [ComVisible(true)]
    public partial class XLLModule : ADXXLLModule
    {
        /// <summary>
        /// Component container in the Windows Forms designer pattern, which holds designer-created
        /// components so they can be disposed together. It starts as null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The eleven category fields are ADXExcelFunctionCategory objects, which Add-in Express
        /// uses to group worksheet functions under a category heading in Excel's Insert Function
        /// dialog. Their names show no link to particular functions, so which function sits under
        /// which category cannot be read from these declarations.
        /// </summary>
        private ADXExcelFunctionCategory mTA_Category_Math_Operators;
        private ADXExcelFunctionCategory mTA_Category_Math_Transform;
        private ADXExcelFunctionCategory mTA_Category_Overlap_Studies;
        private ADXExcelFunctionCategory mTA_Category_Volatility_Indicators;
        private ADXExcelFunctionCategory mTA_Category_Momentum_Indicators;
        private ADXExcelFunctionCategory mTA_Category_Cycle_Indicators;
        private ADXExcelFunctionCategory mTA_Category_Volume_Indicators;
        private ADXExcelFunctionCategory mTA_Category_Pattern_Recognition;
        private ADXExcelFunctionCategory mTA_Category_Statistic_Functions;
        private ADXExcelFunctionCategory mTA_Category_Price_Transform;
        private ADXExcelFunctionCategory mTA_Category_Utilities;
        /// <summary>
        /// First function and parameter group. A function descriptor describes one worksheet
        /// function to Excel, and each following parameter descriptor describes one of its
        /// arguments. The four ACCBANDS parameters are three price ranges (high, low, close) plus a
        /// TimePeriod. That high/low/close/period shape repeats for ADX, ADXR, ATR, CCI, DX,
        /// MINUS_DI, NATR, PLUS_DI and WILLR.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_ACCBANDS;
        private ADXExcelParameterDescriptor mTA_Param_ACCBANDS_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_ACCBANDS_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_ACCBANDS_CloseRange;
        private ADXExcelParameterDescriptor mTA_Param_ACCBANDS_TimePeriod;
        /// <summary>
        /// Smallest group shape: one function with a single InputRange parameter and no period.
        /// ACOS, ASIN, ATAN, CEIL, COS, COSH, EXP, FLOOR, LN, LOG10, SIN, SINH, SQRT, TAN, TANH and
        /// the six HT_ functions all have exactly this one-parameter shape.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_ACOS;
        private ADXExcelParameterDescriptor mTA_Param_ACOS_InputRange;
        /// <summary>
        /// AD takes four parallel ranges (high, low, close and volume) with no period argument. MFI
        /// adds a TimePeriod to the same four ranges, and ADOSC adds FastPeriod and SlowPeriod,
        /// giving six parameters.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_AD;
        private ADXExcelParameterDescriptor mTA_Param_AD_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_AD_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_AD_CloseRange;
        private ADXExcelParameterDescriptor mTA_Param_AD_VolumeRange;
        /// <summary>
        /// Two-series shape: InputRange1 and InputRange2 as separate descriptors. ADD, DIV, MULT,
        /// SUB and SKIPIF have only these two. BETA and CORREL add a TimePeriod. MAVP adds
        /// MinPeriod, MaxPeriod and MAType.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_ADD;
        private ADXExcelParameterDescriptor mTA_Param_ADD_InputRange1;
        private ADXExcelParameterDescriptor mTA_Param_ADD_InputRange2;
        /// <summary>
        /// ADOSC has six parameter descriptors: the four high/low/close/volume ranges followed by
        /// FastPeriod and SlowPeriod.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_ADOSC;
        private ADXExcelParameterDescriptor mTA_Param_ADOSC_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_ADOSC_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_ADOSC_CloseRange;
        private ADXExcelParameterDescriptor mTA_Param_ADOSC_VolumeRange;
        private ADXExcelParameterDescriptor mTA_Param_ADOSC_FastPeriod;
        private ADXExcelParameterDescriptor mTA_Param_ADOSC_SlowPeriod;
        private ADXExcelFunctionDescriptor mTA_Func_ADX;
        private ADXExcelParameterDescriptor mTA_Param_ADX_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_ADX_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_ADX_CloseRange;
        private ADXExcelParameterDescriptor mTA_Param_ADX_TimePeriod;
        /// <summary>
        /// ADXR uses the same high, low, close and TimePeriod parameter set as ADX just above.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_ADXR;
        private ADXExcelParameterDescriptor mTA_Param_ADXR_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_ADXR_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_ADXR_CloseRange;
        private ADXExcelParameterDescriptor mTA_Param_ADXR_TimePeriod;
        /// <summary>
        /// First function with an MAType parameter. APO pairs a FastPeriod and SlowPeriod with one
        /// MAType. PPO further down has the same four parameters in the same order.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_APO;
        private ADXExcelParameterDescriptor mTA_Param_APO_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_APO_FastPeriod;
        private ADXExcelParameterDescriptor mTA_Param_APO_SlowPeriod;
        private ADXExcelParameterDescriptor mTA_Param_APO_MAType;
        /// <summary>
        /// AROON and AROONOSC take only high and low ranges plus a TimePeriod, with no close range.
        /// MIDPRICE, MINUS_DM and PLUS_DM share this three-parameter shape.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_AROON;
        private ADXExcelParameterDescriptor mTA_Param_AROON_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_AROON_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_AROON_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_AROONOSC;
        private ADXExcelParameterDescriptor mTA_Param_AROONOSC_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_AROONOSC_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_AROONOSC_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_ASIN;
        private ADXExcelParameterDescriptor mTA_Param_ASIN_InputRange;
        private ADXExcelFunctionDescriptor mTA_Func_ATAN;
        private ADXExcelParameterDescriptor mTA_Param_ATAN_InputRange;
        private ADXExcelFunctionDescriptor mTA_Func_ATR;
        private ADXExcelParameterDescriptor mTA_Param_ATR_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_ATR_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_ATR_CloseRange;
        private ADXExcelParameterDescriptor mTA_Param_ATR_TimePeriod;
        /// <summary>
        /// AVGPRICE takes all four open/high/low/close ranges and no period. BOP has the same
        /// four-range parameter set.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_AVGPRICE;
        private ADXExcelParameterDescriptor mTA_Param_AVGPRICE_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_AVGPRICE_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_AVGPRICE_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_AVGPRICE_CloseRange;
        /// <summary>
        /// BBANDS has five parameters. The deviation multiplier is split into NbDevUp and NbDevDn,
        /// so the upper and lower sides are separate arguments, followed by a single MAType.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_BBANDS;
        private ADXExcelParameterDescriptor mTA_Param_BBANDS_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_BBANDS_TimePeriod;
        private ADXExcelParameterDescriptor mTA_Param_BBANDS_NbDevUp;
        private ADXExcelParameterDescriptor mTA_Param_BBANDS_NbDevDn;
        private ADXExcelParameterDescriptor mTA_Param_BBANDS_MAType;
        /// <summary>
        /// BETA combines two input series with a TimePeriod, the same three parameters that CORREL
        /// declares.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_BETA;
        private ADXExcelParameterDescriptor mTA_Param_BETA_InputRange1;
        private ADXExcelParameterDescriptor mTA_Param_BETA_InputRange2;
        private ADXExcelParameterDescriptor mTA_Param_BETA_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_BOP;
        private ADXExcelParameterDescriptor mTA_Param_BOP_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_BOP_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_BOP_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_BOP_CloseRange;
        /// <summary>
        /// CCI uses the high, low, close and TimePeriod parameter set.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_CCI;
        private ADXExcelParameterDescriptor mTA_Param_CCI_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CCI_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CCI_CloseRange;
        private ADXExcelParameterDescriptor mTA_Param_CCI_TimePeriod;
        /// <summary>
        /// Start of the CDL run of function fields, which continues to CDLXSIDEGAP3METHODS. Every
        /// CDL function declares OpenRange, HighRange, LowRange and CloseRange in that order. Only
        /// seven of them declare a fifth parameter, Penetration.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_CDL2CROWS;
        private ADXExcelParameterDescriptor mTA_Param_CDL2CROWS_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDL2CROWS_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDL2CROWS_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDL2CROWS_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDL3BLACKCROWS;
        private ADXExcelParameterDescriptor mTA_Param_CDL3BLACKCROWS_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDL3BLACKCROWS_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDL3BLACKCROWS_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDL3BLACKCROWS_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDL3INSIDE;
        private ADXExcelParameterDescriptor mTA_Param_CDL3INSIDE_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDL3INSIDE_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDL3INSIDE_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDL3INSIDE_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDL3LINESTRIKE;
        private ADXExcelParameterDescriptor mTA_Param_CDL3LINESTRIKE_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDL3LINESTRIKE_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDL3LINESTRIKE_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDL3LINESTRIKE_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDL3OUTSIDE;
        private ADXExcelParameterDescriptor mTA_Param_CDL3OUTSIDE_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDL3OUTSIDE_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDL3OUTSIDE_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDL3OUTSIDE_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDL3STARSINSOUTH;
        private ADXExcelParameterDescriptor mTA_Param_CDL3STARSINSOUTH_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDL3STARSINSOUTH_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDL3STARSINSOUTH_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDL3STARSINSOUTH_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDL3WHITESOLDIERS;
        private ADXExcelParameterDescriptor mTA_Param_CDL3WHITESOLDIERS_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDL3WHITESOLDIERS_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDL3WHITESOLDIERS_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDL3WHITESOLDIERS_CloseRange;
        /// <summary>
        /// CDLABANDONEDBABY is the first CDL function with a Penetration parameter after its four
        /// price ranges. The others with the same five-parameter shape are CDLDARKCLOUDCOVER,
        /// CDLEVENINGDOJISTAR, CDLEVENINGSTAR, CDLMATHOLD, CDLMORNINGDOJISTAR and CDLMORNINGSTAR.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_CDLABANDONEDBABY;
        private ADXExcelParameterDescriptor mTA_Param_CDLABANDONEDBABY_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLABANDONEDBABY_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLABANDONEDBABY_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLABANDONEDBABY_CloseRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLABANDONEDBABY_Penetration;
        private ADXExcelFunctionDescriptor mTA_Func_CDLADVANCEBLOCK;
        private ADXExcelParameterDescriptor mTA_Param_CDLADVANCEBLOCK_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLADVANCEBLOCK_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLADVANCEBLOCK_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLADVANCEBLOCK_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLBELTHOLD;
        private ADXExcelParameterDescriptor mTA_Param_CDLBELTHOLD_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLBELTHOLD_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLBELTHOLD_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLBELTHOLD_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLBREAKAWAY;
        private ADXExcelParameterDescriptor mTA_Param_CDLBREAKAWAY_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLBREAKAWAY_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLBREAKAWAY_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLBREAKAWAY_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLCLOSINGMARUBOZU;
        private ADXExcelParameterDescriptor mTA_Param_CDLCLOSINGMARUBOZU_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLCLOSINGMARUBOZU_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLCLOSINGMARUBOZU_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLCLOSINGMARUBOZU_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLCONCEALBABYSWALL;
        private ADXExcelParameterDescriptor mTA_Param_CDLCONCEALBABYSWALL_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLCONCEALBABYSWALL_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLCONCEALBABYSWALL_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLCONCEALBABYSWALL_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLCOUNTERATTACK;
        private ADXExcelParameterDescriptor mTA_Param_CDLCOUNTERATTACK_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLCOUNTERATTACK_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLCOUNTERATTACK_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLCOUNTERATTACK_CloseRange;
        /// <summary>
        /// CDLDARKCLOUDCOVER adds Penetration as the fifth parameter after the four price ranges.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_CDLDARKCLOUDCOVER;
        private ADXExcelParameterDescriptor mTA_Param_CDLDARKCLOUDCOVER_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLDARKCLOUDCOVER_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLDARKCLOUDCOVER_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLDARKCLOUDCOVER_CloseRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLDARKCLOUDCOVER_Penetration;
        private ADXExcelFunctionDescriptor mTA_Func_CDLDOJI;
        private ADXExcelParameterDescriptor mTA_Param_CDLDOJI_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLDOJI_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLDOJI_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLDOJI_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLDOJISTAR;
        private ADXExcelParameterDescriptor mTA_Param_CDLDOJISTAR_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLDOJISTAR_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLDOJISTAR_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLDOJISTAR_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLDRAGONFLYDOJI;
        private ADXExcelParameterDescriptor mTA_Param_CDLDRAGONFLYDOJI_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLDRAGONFLYDOJI_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLDRAGONFLYDOJI_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLDRAGONFLYDOJI_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLENGULFING;
        private ADXExcelParameterDescriptor mTA_Param_CDLENGULFING_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLENGULFING_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLENGULFING_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLENGULFING_CloseRange;
        /// <summary>
        /// CDLEVENINGDOJISTAR and CDLEVENINGSTAR both end with a Penetration descriptor.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_CDLEVENINGDOJISTAR;
        private ADXExcelParameterDescriptor mTA_Param_CDLEVENINGDOJISTAR_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLEVENINGDOJISTAR_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLEVENINGDOJISTAR_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLEVENINGDOJISTAR_CloseRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLEVENINGDOJISTAR_Penetration;
        private ADXExcelFunctionDescriptor mTA_Func_CDLEVENINGSTAR;
        private ADXExcelParameterDescriptor mTA_Param_CDLEVENINGSTAR_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLEVENINGSTAR_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLEVENINGSTAR_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLEVENINGSTAR_CloseRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLEVENINGSTAR_Penetration;
        private ADXExcelFunctionDescriptor mTA_Func_CDLGAPSIDESIDEWHITE;
        private ADXExcelParameterDescriptor mTA_Param_CDLGAPSIDESIDEWHITE_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLGAPSIDESIDEWHITE_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLGAPSIDESIDEWHITE_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLGAPSIDESIDEWHITE_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLGRAVESTONEDOJI;
        private ADXExcelParameterDescriptor mTA_Param_CDLGRAVESTONEDOJI_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLGRAVESTONEDOJI_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLGRAVESTONEDOJI_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLGRAVESTONEDOJI_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLHAMMER;
        private ADXExcelParameterDescriptor mTA_Param_CDLHAMMER_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLHAMMER_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLHAMMER_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLHAMMER_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLHANGINGMAN;
        private ADXExcelParameterDescriptor mTA_Param_CDLHANGINGMAN_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLHANGINGMAN_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLHANGINGMAN_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLHANGINGMAN_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLHARAMI;
        private ADXExcelParameterDescriptor mTA_Param_CDLHARAMI_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLHARAMI_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLHARAMI_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLHARAMI_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLHARAMICROSS;
        private ADXExcelParameterDescriptor mTA_Param_CDLHARAMICROSS_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLHARAMICROSS_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLHARAMICROSS_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLHARAMICROSS_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLHIGHWAVE;
        private ADXExcelParameterDescriptor mTA_Param_CDLHIGHWAVE_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLHIGHWAVE_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLHIGHWAVE_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLHIGHWAVE_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLHIKKAKE;
        private ADXExcelParameterDescriptor mTA_Param_CDLHIKKAKE_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLHIKKAKE_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLHIKKAKE_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLHIKKAKE_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLHIKKAKEMOD;
        private ADXExcelParameterDescriptor mTA_Param_CDLHIKKAKEMOD_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLHIKKAKEMOD_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLHIKKAKEMOD_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLHIKKAKEMOD_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLHOMINGPIGEON;
        private ADXExcelParameterDescriptor mTA_Param_CDLHOMINGPIGEON_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLHOMINGPIGEON_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLHOMINGPIGEON_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLHOMINGPIGEON_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLIDENTICAL3CROWS;
        private ADXExcelParameterDescriptor mTA_Param_CDLIDENTICAL3CROWS_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLIDENTICAL3CROWS_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLIDENTICAL3CROWS_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLIDENTICAL3CROWS_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLINNECK;
        private ADXExcelParameterDescriptor mTA_Param_CDLINNECK_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLINNECK_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLINNECK_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLINNECK_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLINVERTEDHAMMER;
        private ADXExcelParameterDescriptor mTA_Param_CDLINVERTEDHAMMER_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLINVERTEDHAMMER_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLINVERTEDHAMMER_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLINVERTEDHAMMER_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLKICKING;
        private ADXExcelParameterDescriptor mTA_Param_CDLKICKING_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLKICKING_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLKICKING_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLKICKING_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLKICKINGBYLENGTH;
        private ADXExcelParameterDescriptor mTA_Param_CDLKICKINGBYLENGTH_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLKICKINGBYLENGTH_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLKICKINGBYLENGTH_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLKICKINGBYLENGTH_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLLADDERBOTTOM;
        private ADXExcelParameterDescriptor mTA_Param_CDLLADDERBOTTOM_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLLADDERBOTTOM_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLLADDERBOTTOM_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLLADDERBOTTOM_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLLONGLEGGEDDOJI;
        private ADXExcelParameterDescriptor mTA_Param_CDLLONGLEGGEDDOJI_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLLONGLEGGEDDOJI_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLLONGLEGGEDDOJI_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLLONGLEGGEDDOJI_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLLONGLINE;
        private ADXExcelParameterDescriptor mTA_Param_CDLLONGLINE_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLLONGLINE_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLLONGLINE_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLLONGLINE_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLMARUBOZU;
        private ADXExcelParameterDescriptor mTA_Param_CDLMARUBOZU_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLMARUBOZU_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLMARUBOZU_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLMARUBOZU_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLMATCHINGLOW;
        private ADXExcelParameterDescriptor mTA_Param_CDLMATCHINGLOW_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLMATCHINGLOW_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLMATCHINGLOW_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLMATCHINGLOW_CloseRange;
        /// <summary>
        /// CDLMATHOLD, CDLMORNINGDOJISTAR and CDLMORNINGSTAR are the last three CDL functions with
        /// a Penetration parameter. Every CDL function after them has only the four price ranges.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_CDLMATHOLD;
        private ADXExcelParameterDescriptor mTA_Param_CDLMATHOLD_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLMATHOLD_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLMATHOLD_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLMATHOLD_CloseRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLMATHOLD_Penetration;
        private ADXExcelFunctionDescriptor mTA_Func_CDLMORNINGDOJISTAR;
        private ADXExcelParameterDescriptor mTA_Param_CDLMORNINGDOJISTAR_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLMORNINGDOJISTAR_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLMORNINGDOJISTAR_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLMORNINGDOJISTAR_CloseRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLMORNINGDOJISTAR_Penetration;
        private ADXExcelFunctionDescriptor mTA_Func_CDLMORNINGSTAR;
        private ADXExcelParameterDescriptor mTA_Param_CDLMORNINGSTAR_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLMORNINGSTAR_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLMORNINGSTAR_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLMORNINGSTAR_CloseRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLMORNINGSTAR_Penetration;
        private ADXExcelFunctionDescriptor mTA_Func_CDLONNECK;
        private ADXExcelParameterDescriptor mTA_Param_CDLONNECK_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLONNECK_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLONNECK_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLONNECK_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLPIERCING;
        private ADXExcelParameterDescriptor mTA_Param_CDLPIERCING_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLPIERCING_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLPIERCING_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLPIERCING_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLRICKSHAWMAN;
        private ADXExcelParameterDescriptor mTA_Param_CDLRICKSHAWMAN_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLRICKSHAWMAN_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLRICKSHAWMAN_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLRICKSHAWMAN_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLRISEFALL3METHODS;
        private ADXExcelParameterDescriptor mTA_Param_CDLRISEFALL3METHODS_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLRISEFALL3METHODS_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLRISEFALL3METHODS_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLRISEFALL3METHODS_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLSEPARATINGLINES;
        private ADXExcelParameterDescriptor mTA_Param_CDLSEPARATINGLINES_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLSEPARATINGLINES_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLSEPARATINGLINES_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLSEPARATINGLINES_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLSHOOTINGSTAR;
        private ADXExcelParameterDescriptor mTA_Param_CDLSHOOTINGSTAR_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLSHOOTINGSTAR_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLSHOOTINGSTAR_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLSHOOTINGSTAR_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLSHORTLINE;
        private ADXExcelParameterDescriptor mTA_Param_CDLSHORTLINE_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLSHORTLINE_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLSHORTLINE_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLSHORTLINE_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLSPINNINGTOP;
        private ADXExcelParameterDescriptor mTA_Param_CDLSPINNINGTOP_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLSPINNINGTOP_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLSPINNINGTOP_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLSPINNINGTOP_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLSTALLEDPATTERN;
        private ADXExcelParameterDescriptor mTA_Param_CDLSTALLEDPATTERN_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLSTALLEDPATTERN_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLSTALLEDPATTERN_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLSTALLEDPATTERN_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLSTICKSANDWICH;
        private ADXExcelParameterDescriptor mTA_Param_CDLSTICKSANDWICH_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLSTICKSANDWICH_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLSTICKSANDWICH_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLSTICKSANDWICH_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLTAKURI;
        private ADXExcelParameterDescriptor mTA_Param_CDLTAKURI_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLTAKURI_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLTAKURI_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLTAKURI_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLTASUKIGAP;
        private ADXExcelParameterDescriptor mTA_Param_CDLTASUKIGAP_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLTASUKIGAP_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLTASUKIGAP_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLTASUKIGAP_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLTHRUSTING;
        private ADXExcelParameterDescriptor mTA_Param_CDLTHRUSTING_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLTHRUSTING_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLTHRUSTING_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLTHRUSTING_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLTRISTAR;
        private ADXExcelParameterDescriptor mTA_Param_CDLTRISTAR_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLTRISTAR_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLTRISTAR_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLTRISTAR_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLUNIQUE3RIVER;
        private ADXExcelParameterDescriptor mTA_Param_CDLUNIQUE3RIVER_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLUNIQUE3RIVER_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLUNIQUE3RIVER_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLUNIQUE3RIVER_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_CDLUPSIDEGAP2CROWS;
        private ADXExcelParameterDescriptor mTA_Param_CDLUPSIDEGAP2CROWS_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLUPSIDEGAP2CROWS_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLUPSIDEGAP2CROWS_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLUPSIDEGAP2CROWS_CloseRange;
        /// <summary>
        /// Last CDL function. The fields after it return to the general ordering by function name.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_CDLXSIDEGAP3METHODS;
        private ADXExcelParameterDescriptor mTA_Param_CDLXSIDEGAP3METHODS_OpenRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLXSIDEGAP3METHODS_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLXSIDEGAP3METHODS_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_CDLXSIDEGAP3METHODS_CloseRange;
        /// <summary>
        /// CEIL has a single input range and no period.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_CEIL;
        private ADXExcelParameterDescriptor mTA_Param_CEIL_InputRange;
        /// <summary>
        /// CMO has the common single-series shape of InputRange plus TimePeriod. DEMA, EMA, KAMA,
        /// the four LINEARREG functions, MAX, MAXINDEX, MIDPOINT, MIN, MININDEX, MINMAX,
        /// MINMAXINDEX, MOM, the ROC family, RSI, SMA, SUM, TEMA, TRIMA, TRIX, TSF and WMA have the
        /// same two parameters.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_CMO;
        private ADXExcelParameterDescriptor mTA_Param_CMO_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_CMO_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_CORREL;
        private ADXExcelParameterDescriptor mTA_Param_CORREL_InputRange1;
        private ADXExcelParameterDescriptor mTA_Param_CORREL_InputRange2;
        private ADXExcelParameterDescriptor mTA_Param_CORREL_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_COS;
        private ADXExcelParameterDescriptor mTA_Param_COS_InputRange;
        private ADXExcelFunctionDescriptor mTA_Func_COSH;
        private ADXExcelParameterDescriptor mTA_Param_COSH_InputRange;
        private ADXExcelFunctionDescriptor mTA_Func_DEMA;
        private ADXExcelParameterDescriptor mTA_Param_DEMA_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_DEMA_TimePeriod;
        /// <summary>
        /// DIV takes two input ranges and nothing else, the same as ADD, MULT and SUB.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_DIV;
        private ADXExcelParameterDescriptor mTA_Param_DIV_InputRange1;
        private ADXExcelParameterDescriptor mTA_Param_DIV_InputRange2;
        private ADXExcelFunctionDescriptor mTA_Func_DX;
        private ADXExcelParameterDescriptor mTA_Param_DX_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_DX_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_DX_CloseRange;
        private ADXExcelParameterDescriptor mTA_Param_DX_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_EMA;
        private ADXExcelParameterDescriptor mTA_Param_EMA_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_EMA_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_EXP;
        private ADXExcelParameterDescriptor mTA_Param_EXP_InputRange;
        private ADXExcelFunctionDescriptor mTA_Func_FLOOR;
        private ADXExcelParameterDescriptor mTA_Param_FLOOR_InputRange;
        /// <summary>
        /// The six HT_ function groups each declare only InputRange, with no period or tuning
        /// parameter.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_HT_DCPERIOD;
        private ADXExcelParameterDescriptor mTA_Param_HT_DCPERIOD_InputRange;
        private ADXExcelFunctionDescriptor mTA_Func_HT_DCPHASE;
        private ADXExcelParameterDescriptor mTA_Param_HT_DCPHASE_InputRange;
        private ADXExcelFunctionDescriptor mTA_Func_HT_PHASOR;
        private ADXExcelParameterDescriptor mTA_Param_HT_PHASOR_InputRange;
        private ADXExcelFunctionDescriptor mTA_Func_HT_SINE;
        private ADXExcelParameterDescriptor mTA_Param_HT_SINE_InputRange;
        private ADXExcelFunctionDescriptor mTA_Func_HT_TRENDLINE;
        private ADXExcelParameterDescriptor mTA_Param_HT_TRENDLINE_InputRange;
        private ADXExcelFunctionDescriptor mTA_Func_HT_TRENDMODE;
        private ADXExcelParameterDescriptor mTA_Param_HT_TRENDMODE_InputRange;
        private ADXExcelFunctionDescriptor mTA_Func_KAMA;
        private ADXExcelParameterDescriptor mTA_Param_KAMA_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_KAMA_TimePeriod;
        /// <summary>
        /// The four LINEARREG functions each have their own InputRange and TimePeriod descriptors
        /// rather than sharing one set. A change to one group's parameters does not carry over to
        /// the others.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_LINEARREG;
        private ADXExcelParameterDescriptor mTA_Param_LINEARREG_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_LINEARREG_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_LINEARREG_ANGLE;
        private ADXExcelParameterDescriptor mTA_Param_LINEARREG_ANGLE_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_LINEARREG_ANGLE_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_LINEARREG_INTERCEPT;
        private ADXExcelParameterDescriptor mTA_Param_LINEARREG_INTERCEPT_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_LINEARREG_INTERCEPT_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_LINEARREG_SLOPE;
        private ADXExcelParameterDescriptor mTA_Param_LINEARREG_SLOPE_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_LINEARREG_SLOPE_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_LN;
        private ADXExcelParameterDescriptor mTA_Param_LN_InputRange;
        private ADXExcelFunctionDescriptor mTA_Func_LOG10;
        private ADXExcelParameterDescriptor mTA_Param_LOG10_InputRange;
        /// <summary>
        /// MA adds an MAType to the single-series InputRange and TimePeriod pair.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_MA;
        private ADXExcelParameterDescriptor mTA_Param_MA_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_MA_TimePeriod;
        private ADXExcelParameterDescriptor mTA_Param_MA_MAType;
        /// <summary>
        /// MACD declares FastPeriod, SlowPeriod and SignalPeriod without any MAType. The MAType
        /// choices appear only in MACDEXT below.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_MACD;
        private ADXExcelParameterDescriptor mTA_Param_MACD_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_MACD_FastPeriod;
        private ADXExcelParameterDescriptor mTA_Param_MACD_SlowPeriod;
        private ADXExcelParameterDescriptor mTA_Param_MACD_SignalPeriod;
        /// <summary>
        /// MACDEXT has seven parameters. The input range is followed by three period/MAType pairs
        /// interleaved (FastPeriod, FastMAType, SlowPeriod, SlowMAType, SignalPeriod,
        /// SignalMAType), not by all the periods followed by all the types.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_MACDEXT;
        private ADXExcelParameterDescriptor mTA_Param_MACDEXT_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_MACDEXT_FastPeriod;
        private ADXExcelParameterDescriptor mTA_Param_MACDEXT_FastMAType;
        private ADXExcelParameterDescriptor mTA_Param_MACDEXT_SlowPeriod;
        private ADXExcelParameterDescriptor mTA_Param_MACDEXT_SlowMAType;
        private ADXExcelParameterDescriptor mTA_Param_MACDEXT_SignalPeriod;
        private ADXExcelParameterDescriptor mTA_Param_MACDEXT_SignalMAType;
        /// <summary>
        /// MACDFIX takes only the input range and a SignalPeriod, with no fast or slow period
        /// arguments.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_MACDFIX;
        private ADXExcelParameterDescriptor mTA_Param_MACDFIX_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_MACDFIX_SignalPeriod;
        /// <summary>
        /// MAMA is tuned by FastLimit and SlowLimit instead of a TimePeriod.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_MAMA;
        private ADXExcelParameterDescriptor mTA_Param_MAMA_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_MAMA_FastLimit;
        private ADXExcelParameterDescriptor mTA_Param_MAMA_SlowLimit;
        /// <summary>
        /// MAVP has five parameters: two input ranges, a MinPeriod and MaxPeriod bound, then an
        /// MAType.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_MAVP;
        private ADXExcelParameterDescriptor mTA_Param_MAVP_InputRange1;
        private ADXExcelParameterDescriptor mTA_Param_MAVP_InputRange2;
        private ADXExcelParameterDescriptor mTA_Param_MAVP_MinPeriod;
        private ADXExcelParameterDescriptor mTA_Param_MAVP_MaxPeriod;
        private ADXExcelParameterDescriptor mTA_Param_MAVP_MAType;
        private ADXExcelFunctionDescriptor mTA_Func_MAX;
        private ADXExcelParameterDescriptor mTA_Param_MAX_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_MAX_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_MAXINDEX;
        private ADXExcelParameterDescriptor mTA_Param_MAXINDEX_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_MAXINDEX_TimePeriod;
        /// <summary>
        /// MEDPRICE takes only high and low ranges and has no period.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_MEDPRICE;
        private ADXExcelParameterDescriptor mTA_Param_MEDPRICE_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_MEDPRICE_LowRange;
        /// <summary>
        /// MFI has five parameters, the four high/low/close/volume ranges followed by a TimePeriod.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_MFI;
        private ADXExcelParameterDescriptor mTA_Param_MFI_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_MFI_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_MFI_CloseRange;
        private ADXExcelParameterDescriptor mTA_Param_MFI_VolumeRange;
        private ADXExcelParameterDescriptor mTA_Param_MFI_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_MIDPOINT;
        private ADXExcelParameterDescriptor mTA_Param_MIDPOINT_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_MIDPOINT_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_MIDPRICE;
        private ADXExcelParameterDescriptor mTA_Param_MIDPRICE_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_MIDPRICE_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_MIDPRICE_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_MIN;
        private ADXExcelParameterDescriptor mTA_Param_MIN_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_MIN_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_MININDEX;
        private ADXExcelParameterDescriptor mTA_Param_MININDEX_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_MININDEX_TimePeriod;
        /// <summary>
        /// MINMAX and MINMAXINDEX keep the plain InputRange and TimePeriod shape of MIN and MAX.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_MINMAX;
        private ADXExcelParameterDescriptor mTA_Param_MINMAX_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_MINMAX_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_MINMAXINDEX;
        private ADXExcelParameterDescriptor mTA_Param_MINMAXINDEX_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_MINMAXINDEX_TimePeriod;
        /// <summary>
        /// MINUS_DI takes a close range, but MINUS_DM right after it takes only high, low and
        /// TimePeriod. The same split holds for PLUS_DI and PLUS_DM.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_MINUS_DI;
        private ADXExcelParameterDescriptor mTA_Param_MINUS_DI_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_MINUS_DI_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_MINUS_DI_CloseRange;
        private ADXExcelParameterDescriptor mTA_Param_MINUS_DI_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_MINUS_DM;
        private ADXExcelParameterDescriptor mTA_Param_MINUS_DM_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_MINUS_DM_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_MINUS_DM_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_MOM;
        private ADXExcelParameterDescriptor mTA_Param_MOM_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_MOM_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_MULT;
        private ADXExcelParameterDescriptor mTA_Param_MULT_InputRange1;
        private ADXExcelParameterDescriptor mTA_Param_MULT_InputRange2;
        /// <summary>
        /// NATR uses the high, low, close and TimePeriod set, the same as ATR.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_NATR;
        private ADXExcelParameterDescriptor mTA_Param_NATR_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_NATR_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_NATR_CloseRange;
        private ADXExcelParameterDescriptor mTA_Param_NATR_TimePeriod;
        /// <summary>
        /// OBV pairs InputRange1 with a VolumeRange. Unlike the other two-range functions, its
        /// second parameter is named as a volume range, and the file declares no InputRange2 for
        /// it.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_OBV;
        private ADXExcelParameterDescriptor mTA_Param_OBV_InputRange1;
        private ADXExcelParameterDescriptor mTA_Param_OBV_VolumeRange;
        private ADXExcelFunctionDescriptor mTA_Func_PLUS_DI;
        private ADXExcelParameterDescriptor mTA_Param_PLUS_DI_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_PLUS_DI_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_PLUS_DI_CloseRange;
        private ADXExcelParameterDescriptor mTA_Param_PLUS_DI_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_PLUS_DM;
        private ADXExcelParameterDescriptor mTA_Param_PLUS_DM_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_PLUS_DM_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_PLUS_DM_TimePeriod;
        /// <summary>
        /// PPO declares InputRange, FastPeriod, SlowPeriod and MAType, the same parameter order as
        /// APO.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_PPO;
        private ADXExcelParameterDescriptor mTA_Param_PPO_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_PPO_FastPeriod;
        private ADXExcelParameterDescriptor mTA_Param_PPO_SlowPeriod;
        private ADXExcelParameterDescriptor mTA_Param_PPO_MAType;
        /// <summary>
        /// ROC, ROCP, ROCR and ROCR100 each have their own InputRange and TimePeriod descriptors.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_ROC;
        private ADXExcelParameterDescriptor mTA_Param_ROC_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_ROC_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_ROCP;
        private ADXExcelParameterDescriptor mTA_Param_ROCP_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_ROCP_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_ROCR;
        private ADXExcelParameterDescriptor mTA_Param_ROCR_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_ROCR_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_ROCR100;
        private ADXExcelParameterDescriptor mTA_Param_ROCR100_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_ROCR100_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_RSI;
        private ADXExcelParameterDescriptor mTA_Param_RSI_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_RSI_TimePeriod;
        /// <summary>
        /// SAR takes high and low ranges plus two numeric arguments, Acceleration and Maximum, and
        /// has no close range.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_SAR;
        private ADXExcelParameterDescriptor mTA_Param_SAR_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_SAR_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_SAR_Acceleration;
        private ADXExcelParameterDescriptor mTA_Param_SAR_Maximum;
        /// <summary>
        /// SAREXT has ten parameters: the high and low ranges, StartValue, OffsetOnReverse, then a
        /// long triple (AccelerationInitLong, AccelerationLong, AccelerationMaxLong) followed by
        /// the matching short triple. The short fields follow the long fields in the same order.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_SAREXT;
        private ADXExcelParameterDescriptor mTA_Param_SAREXT_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_SAREXT_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_SAREXT_StartValue;
        private ADXExcelParameterDescriptor mTA_Param_SAREXT_OffsetOnReverse;
        private ADXExcelParameterDescriptor mTA_Param_SAREXT_AccelerationInitLong;
        private ADXExcelParameterDescriptor mTA_Param_SAREXT_AccelerationLong;
        private ADXExcelParameterDescriptor mTA_Param_SAREXT_AccelerationMaxLong;
        private ADXExcelParameterDescriptor mTA_Param_SAREXT_AccelerationInitShort;
        private ADXExcelParameterDescriptor mTA_Param_SAREXT_AccelerationShort;
        private ADXExcelParameterDescriptor mTA_Param_SAREXT_AccelerationMaxShort;
        /// <summary>
        /// SKIP pairs one InputRange with a ValueToSkip argument. SKIP and SKIPIF sit before SIN
        /// rather than in strict name order.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_SKIP;
        private ADXExcelParameterDescriptor mTA_Param_SKIP_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_SKIP_ValueToSkip;
        /// <summary>
        /// SKIPIF takes two input ranges and nothing else.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_SKIPIF;
        private ADXExcelParameterDescriptor mTA_Param_SKIPIF_InputRange1;
        private ADXExcelParameterDescriptor mTA_Param_SKIPIF_InputRange2;
        private ADXExcelFunctionDescriptor mTA_Func_SIN;
        private ADXExcelParameterDescriptor mTA_Param_SIN_InputRange;
        private ADXExcelFunctionDescriptor mTA_Func_SINH;
        private ADXExcelParameterDescriptor mTA_Param_SINH_InputRange;
        private ADXExcelFunctionDescriptor mTA_Func_SMA;
        private ADXExcelParameterDescriptor mTA_Param_SMA_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_SMA_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_SQRT;
        private ADXExcelParameterDescriptor mTA_Param_SQRT_InputRange;
        /// <summary>
        /// STDDEV adds an NbDev multiplier after InputRange and TimePeriod. VAR declares the same
        /// three parameters.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_STDDEV;
        private ADXExcelParameterDescriptor mTA_Param_STDDEV_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_STDDEV_TimePeriod;
        private ADXExcelParameterDescriptor mTA_Param_STDDEV_NbDev;
        /// <summary>
        /// STOCH has eight parameters: three price ranges, FastK_Period, then SlowK_Period with
        /// SlowK_MAType and SlowD_Period with SlowD_MAType. Each period is followed directly by its
        /// MAType.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_STOCH;
        private ADXExcelParameterDescriptor mTA_Param_STOCH_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_STOCH_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_STOCH_CloseRange;
        private ADXExcelParameterDescriptor mTA_Param_STOCH_FastK_Period;
        private ADXExcelParameterDescriptor mTA_Param_STOCH_SlowK_Period;
        private ADXExcelParameterDescriptor mTA_Param_STOCH_SlowK_MAType;
        private ADXExcelParameterDescriptor mTA_Param_STOCH_SlowD_Period;
        private ADXExcelParameterDescriptor mTA_Param_STOCH_SlowD_MAType;
        /// <summary>
        /// STOCHF has six parameters: the three price ranges, FastK_Period, and a
        /// FastD_Period/FastD_MAType pair. It declares no SlowK or SlowD arguments.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_STOCHF;
        private ADXExcelParameterDescriptor mTA_Param_STOCHF_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_STOCHF_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_STOCHF_CloseRange;
        private ADXExcelParameterDescriptor mTA_Param_STOCHF_FastK_Period;
        private ADXExcelParameterDescriptor mTA_Param_STOCHF_FastD_Period;
        private ADXExcelParameterDescriptor mTA_Param_STOCHF_FastD_MAType;
        /// <summary>
        /// STOCHRSI works on a single input range rather than high/low/close. It has a TimePeriod,
        /// FastK_Period and the FastD_Period/FastD_MAType pair, five parameters in all.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_STOCHRSI;
        private ADXExcelParameterDescriptor mTA_Param_STOCHRSI_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_STOCHRSI_TimePeriod;
        private ADXExcelParameterDescriptor mTA_Param_STOCHRSI_FastK_Period;
        private ADXExcelParameterDescriptor mTA_Param_STOCHRSI_FastD_Period;
        private ADXExcelParameterDescriptor mTA_Param_STOCHRSI_FastD_MAType;
        private ADXExcelFunctionDescriptor mTA_Func_SUB;
        private ADXExcelParameterDescriptor mTA_Param_SUB_InputRange1;
        private ADXExcelParameterDescriptor mTA_Param_SUB_InputRange2;
        private ADXExcelFunctionDescriptor mTA_Func_SUM;
        private ADXExcelParameterDescriptor mTA_Param_SUM_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_SUM_TimePeriod;
        /// <summary>
        /// T3 has a VFactor argument after the usual InputRange and TimePeriod.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_T3;
        private ADXExcelParameterDescriptor mTA_Param_T3_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_T3_TimePeriod;
        private ADXExcelParameterDescriptor mTA_Param_T3_VFactor;
        private ADXExcelFunctionDescriptor mTA_Func_TAN;
        private ADXExcelParameterDescriptor mTA_Param_TAN_InputRange;
        private ADXExcelFunctionDescriptor mTA_Func_TANH;
        private ADXExcelParameterDescriptor mTA_Param_TANH_InputRange;
        private ADXExcelFunctionDescriptor mTA_Func_TEMA;
        private ADXExcelParameterDescriptor mTA_Param_TEMA_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_TEMA_TimePeriod;
        /// <summary>
        /// TRANGE takes high, low and close ranges with no period. TYPPRICE and WCLPRICE share this
        /// shape.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_TRANGE;
        private ADXExcelParameterDescriptor mTA_Param_TRANGE_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_TRANGE_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_TRANGE_CloseRange;
        private ADXExcelFunctionDescriptor mTA_Func_TRIMA;
        private ADXExcelParameterDescriptor mTA_Param_TRIMA_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_TRIMA_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_TRIX;
        private ADXExcelParameterDescriptor mTA_Param_TRIX_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_TRIX_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_TSF;
        private ADXExcelParameterDescriptor mTA_Param_TSF_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_TSF_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_TYPPRICE;
        private ADXExcelParameterDescriptor mTA_Param_TYPPRICE_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_TYPPRICE_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_TYPPRICE_CloseRange;
        /// <summary>
        /// ULTOSC takes three price ranges and three separate periods, TimePeriod1, TimePeriod2 and
        /// TimePeriod3.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_ULTOSC;
        private ADXExcelParameterDescriptor mTA_Param_ULTOSC_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_ULTOSC_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_ULTOSC_CloseRange;
        private ADXExcelParameterDescriptor mTA_Param_ULTOSC_TimePeriod1;
        private ADXExcelParameterDescriptor mTA_Param_ULTOSC_TimePeriod2;
        private ADXExcelParameterDescriptor mTA_Param_ULTOSC_TimePeriod3;
        /// <summary>
        /// VAR declares InputRange, TimePeriod and NbDev in the same order as STDDEV.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_VAR;
        private ADXExcelParameterDescriptor mTA_Param_VAR_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_VAR_TimePeriod;
        private ADXExcelParameterDescriptor mTA_Param_VAR_NbDev;
        private ADXExcelFunctionDescriptor mTA_Func_WCLPRICE;
        private ADXExcelParameterDescriptor mTA_Param_WCLPRICE_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_WCLPRICE_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_WCLPRICE_CloseRange;
        /// <summary>
        /// WILLR uses the high, low, close and TimePeriod parameter set.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_WILLR;
        private ADXExcelParameterDescriptor mTA_Param_WILLR_HighRange;
        private ADXExcelParameterDescriptor mTA_Param_WILLR_LowRange;
        private ADXExcelParameterDescriptor mTA_Param_WILLR_CloseRange;
        private ADXExcelParameterDescriptor mTA_Param_WILLR_TimePeriod;
        private ADXExcelFunctionDescriptor mTA_Func_WMA;
        private ADXExcelParameterDescriptor mTA_Param_WMA_InputRange;
        private ADXExcelParameterDescriptor mTA_Param_WMA_TimePeriod;
        /// <summary>
        /// VERSION is the only function field with no parameter descriptor field after it, so it is
        /// described as a function that takes no arguments. It is placed last, after WMA, rather
        /// than in name order.
        /// </summary>
        private ADXExcelFunctionDescriptor mTA_Func_VERSION;
    }
}
