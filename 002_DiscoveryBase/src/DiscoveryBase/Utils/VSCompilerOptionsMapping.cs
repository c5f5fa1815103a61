/*
 * Translates a project's compiler settings, given as property name and value pairs, into compiler
 * command-line flags. getOptionsString hands each recognised property to a helper that maps its
 * value, and it ignores all other properties. The results are collected in a set, so a repeated
 * flag appears once. A helper returns an empty string when a value has no flag, and that empty
 * string is kept in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IBM.StaticAnalyzer.DiscoveryBase
{
    public class VSCompilerOptionsMapping : VSCompilerConstants
    {

        public static List<string> getOptionsString(Dictionary<string, string> options)
        {
            HashSet<string> optionsStringSet = new HashSet<string>();

            // Properties not named in the cases below contribute nothing: {CompileAs: compileAsC,
            // Optimization: MaxSpeed} gives just /TC.
            foreach (string option in options.Keys)
            {
                switch(option)
                {
                    case COMPILE_AS:
                        optionsStringSet.Add(getCompileAsOpt(options[option]));
                        break;
                    case STRUCT_MEMBER_ALIGNMENT:
                        optionsStringSet.Add(getStructMemberAlignment(options[option]));
                        break;
                    case FORCE_CONFORMANCE_IN_FOR_LOOP_SCOPE:
                        optionsStringSet.Add(getForceConformanceInForLoopScope(options[option]));
                        break;
                    case DEFAULT_CHAR_IS_UNSIGNED:
                        optionsStringSet.Add(getDefaultCharIsUnsigned(options[option]));
                        break;
                    case FORCED_INCLUDE_FILES:
                        optionsStringSet.Add(getForceIncludeFiles(options[option]));
                        break;
                    case ADDITIONAL_OPTIONS:
                        // Additional options are split on whitespace into separate flags, and the
                        // inheritance token is removed before they join the set.
                        List<string> additionalOpts = getAdditionalOptions(options[option]);
                        additionalOpts.RemoveAll((value) => { return value.Equals(NO_INHERIT); });
                        optionsStringSet.UnionWith(additionalOpts);
                        break;
                    case LANGUAGE_STANDARD:
                        optionsStringSet.Add(getCppStandard(options[option]));
                        break;
                    default:
                        break;
                }
            }

            optionsStringSet.Remove(NO_INHERIT);
            // The list follows HashSet enumeration order, which the set does not promise to match
            // insertion order.
            return optionsStringSet.ToList();
        }

        private static string getCompileAsOpt(string value)
        {
            // Matching is case-sensitive, and any unknown value, like the default, adds no flag.
            switch (value)
            {
                case COMPILE_AS_C:
                case COMPILE_AS_C_VCXPROJ:
                    return OPT_TC;
                case COMPILE_AS_CPP:
                case COMPILE_AS_CPLUSPLUS:
                    return OPT_TP;
                case COMPILE_AS_DEFAULT:
                default:
                    return string.Empty;
            }
        }

        private static string getStructMemberAlignment(string value)
        {
            // Both spellings of each size give one flag: alignFourBytes and 4Bytes both give /Zp4.
            switch (value)
            {
                case ALIGN_SINGLE_BYTE:
                case ONE_BYTE:
                    return OPT_ZP1;
                case ALIGN_TWO_BYTES:
                case TWO_BYTES:
                    return OPT_ZP2;
                case ALIGN_FOUR_BYTES:
                case FOUR_BYTES:
                    return OPT_ZP4;
                case ALIGN_EIGHT_BYTES:
                case EIGHT_BYTES:
                    return OPT_ZP8;
                case ALIGN_SIXTEEN_BYTES:
                case SIXTEEN_BYTES:
                    return OPT_ZP16;
                case ALIGN_NOT_SET:
                case DEFAULT:
                default:
                    return string.Empty;
            }
        }

        private static string getForceConformanceInForLoopScope(string value)
        {
            // The flag is produced only for a false value, in any letter case, because
            // /Zc:forScope- turns conformance off; true or any other value gives nothing.
            if(!value.Equals(bool.FalseString, StringComparison.OrdinalIgnoreCase))
            {
                return string.Empty;
            }
            return ZC_FOR_SCOPE;
        }

        private static string getDefaultCharIsUnsigned(string value)
        {
            // Only a true value, in any letter case, gives /J.
            if (!value.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase))
            {
                return string.Empty;
            }
            return OPT_J;
        }

        private static string getForceIncludeFiles(string value)
        {
            if(string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            string optFI = string.Empty;
            // Splitting on ';' and skipping empty parts turns "a.h;;b.h" into the single entry
            // "/FI a.h /FI b.h", with the last trailing space trimmed.
            string[] files = value.Split(DotNetDiscoveryConstants.SPLITTER.ToCharArray());
            foreach(string file in files)
            {
                if(!string.IsNullOrEmpty(file))
                {
                    optFI += OPT_FI + file + " ";
                }
            }
            return optFI.TrimEnd();
        }

        private static List<string> getAdditionalOptions(string value)
        {
            // Split() without arguments splits on any whitespace and keeps empty pieces, so "/W4
            // /EHsc" gives "/W4", "" and "/EHsc".
            return value.Split().ToList();
        }

        private static string getCppStandard(string value)
        {
            string option = string.Empty;
            // An unknown standard leaves the option empty, so stdc11 gives no flag.
            switch (value)
            {
                case CPP_14:
                    option = OPT_CPP_14;
                    break;
                case CPP_17:
                    option = OPT_CPP_17;
                    break;
                case CPP_20:
                    option = OPT_CPP_20;
                    break;
                case CPP_LATEST:
                    option = OPT_CPP_LATEST;
                    break;
                case DEFAULT:
                default:
                    break;
            }

            return option;
        }
    }
}
