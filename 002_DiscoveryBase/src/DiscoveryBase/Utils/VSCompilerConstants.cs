/*
 * Groups the C++ compiler settings a project can carry. For each setting it holds the project
 * property name, the values that property may take and the command-line flag each value maps to.
 * VSCompilerOptionsMapping inherits from this class so that it can use these names unqualified in
 * its switch cases.
 */
namespace IBM.StaticAnalyzer.DiscoveryBase
{
    public class VSCompilerConstants {

        public const string STRUCT_MEMBER_ALIGNMENT = "StructMemberAlignment";
        /// <summary>
        /// Alignment values in their longer spelling; the NBytes list below holds the shorter
        /// spelling, and both map to the same /Zp flag.
        /// </summary>
        public const string ALIGN_NOT_SET = "alignNotSet";
        public const string ALIGN_SINGLE_BYTE = "alignSingleByte";
        public const string ALIGN_TWO_BYTES = "alignTwoBytes";
        public const string ALIGN_FOUR_BYTES = "alignFourBytes";
        public const string ALIGN_EIGHT_BYTES = "alignEightBytes";
        public const string ALIGN_SIXTEEN_BYTES = "alignSixteenBytes";
        public const string DEFAULT = "Default";
        //These options match the order of the compiler option menu
        public const string ONE_BYTE = "1Byte";
        public const string TWO_BYTES = "2Bytes";
        public const string FOUR_BYTES = "4Bytes";
        public const string EIGHT_BYTES = "8Bytes";
        public const string SIXTEEN_BYTES = "16Bytes";
        //These are compiler options
        public const string OPT_ZP = "/Zp";
        public const string OPT_ZP1 = "/Zp1";
        public const string OPT_ZP2 = "/Zp2";
        public const string OPT_ZP4 = "/Zp4";
        public const string OPT_ZP8 = "/Zp8";
        public const string OPT_ZP16 = "/Zp16";

        public const string FORCE_CONFORMANCE_IN_FOR_LOOP_SCOPE = "ForceConformanceInForLoopScope";
        /// <summary>
        /// The trailing minus turns for-loop scope conformance off.
        /// </summary>
        public const string ZC_FOR_SCOPE = "/Zc:forScope-";

        public const string DEFAULT_CHAR_IS_UNSIGNED = "DefaultCharIsUnsigned";
        public const string OPT_J = "/J";

        public const string FORCED_INCLUDE_FILES = "ForcedIncludeFiles";
        /// <summary>
        /// Ends in a space so that a file name can follow directly, as in "/FI stdafx.h".
        /// </summary>
        public const string OPT_FI = "/FI ";

        public const string ADDITIONAL_OPTIONS = "AdditionalOptions";
        /// <summary>
        /// A token that can appear among the additional options and is dropped from the mapped
        /// result.
        /// </summary>
        public const string NO_INHERIT = "$(NOINHERIT)";

        public const string COMPILE_AS = "CompileAs";
        /// <summary>
        /// The two C spellings differ only in the case of their first letter; both are listed
        /// because switch matching is case-sensitive.
        /// </summary>
        public const string COMPILE_AS_C = "compileAsC";
        public const string COMPILE_AS_C_VCXPROJ = "CompileAsC";
        public const string COMPILE_AS_CPP = "CompileAsCpp";
        public const string COMPILE_AS_CPLUSPLUS = "compileAsCPlusPlus";
        public const string COMPILE_AS_DEFAULT = "compileAsDefault";
        public const string OPT_TC = "/TC";
        public const string OPT_TP = "/TP";

        public const string LANGUAGE_STANDARD = "LanguageStandard";
        public const string CPP_14 = "stdcpp14";
        public const string CPP_17 = "stdcpp17";
        public const string CPP_20 = "stdcpp20";
        public const string CPP_LATEST = "stdcpplatest";
        public const string OPT_CPP_14 = "/std:c++14";
        public const string OPT_CPP_17 = "/std:c++17";
        public const string OPT_CPP_20 = "/std:c++20";
        public const string OPT_CPP_LATEST = "/std:c++latest";
    }
}
