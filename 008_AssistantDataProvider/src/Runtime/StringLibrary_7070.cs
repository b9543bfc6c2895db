namespace AssistantDataProvider
{
    /// <summary>
    /// Stand-in for the obfuscator's hidden-string table of OrderOutbox. The table itself is not
    /// rebuilt: every entry is string.Empty.
    /// </summary>
    internal static class StringLibrary_7070
    {
        internal static readonly string CLIENT_VERSION_af8baacdc19e604a07cb43b1ca8190ff = string.Empty;
        internal static readonly string ID_7f42e11b721435bb8bbbbfef34cdcf85 = string.Empty;
        internal static readonly string IMEI_6b65e51882985e84f2f6387b39b2ef40 = string.Empty;
        internal static readonly string MARK_STATE_fb866c5c9a1db3ea231b4c3b3f142041 = string.Empty;
        internal static readonly string OPER_USER_ID_3fb7445156ff1165f8706fa9d779585b = string.Empty;
        internal static readonly string PACKAGE_COMMAND_9ea02a4076ea66f2c7ebfe7337228b26 = string.Empty;
        internal static readonly string PACKAGE_COMMAND_NAME_ed1f33ccc9a5f3873890eec85e7284f0 = string.Empty;
        internal static readonly string PHONE_NUM_507214370accf96019c0ec8db55eb0cc = string.Empty;
        internal static readonly string candidate_souce_2e31917457bfb45c61616644c9579967 = string.Empty;
        internal static readonly string candidate_souce_7c20c5e3e30ba9cd021405293e9afdda = string.Empty;
        internal static readonly string connectionStrings_83408c013741ea0e3cf18ebadbece090 = string.Empty;
        internal static readonly string constant_578335bf57eb6564f96e7af0ea2197ec = string.Empty;
        internal static readonly string content_name_465eedf16fe27d928f8906c9d1885e0f = string.Empty;
        internal static readonly string content_name_66fe1353b8ec427a0445e64d886c3darg_for_none = string.Empty;
        internal static readonly string content_name_9ee681f2fc4250119f5d3a4b217bb0dc = string.Empty;
        internal static readonly string content_name_a19012b840c4fabd2d5a503b2d08c375 = string.Empty;
        internal static readonly string content_name_a30340e3fc2ed74595cc69e905b19ca3 = string.Empty;
        internal static readonly string date_time_4fa202e5b260c8bac3c9ec438f6d2688 = string.Empty;
        internal static readonly string error_on_exception_e4cc3ade2a3febb6ecbbece3c327e140 = string.Empty;
        internal static readonly string exception_f8ff6ce9cbb265030d30398f59f0b1d9 = string.Empty;
        internal static readonly string filter_4a8963551c9ff2c88a4df8b274e47aac = string.Empty;
        internal static readonly string filter_53c6dc29c03039a8f55ea0e2b2e00982 = string.Empty;
        internal static readonly string filter_669266cc1f1aaab9c90d519e95d88f10 = string.Empty;
        internal static readonly string filter_76a7f97d6402ca95b1ad2a26bbb761a6 = string.Empty;
        internal static readonly string filter_83489a97005338b8405c43625e23fdd7 = string.Empty;
        internal static readonly string filter_b8264d16c44c694811b9982ba92955a8 = string.Empty;
        internal static readonly string format_26a37dafca675181d34edc26bb3318b5 = string.Empty;
        internal static readonly string format_3beb41c5cc84b60b3ec14acf5e62ae38 = string.Empty;
        internal static readonly string format_50f9ab3df96c6b3771137dd1236906bf = string.Empty;
        internal static readonly string format_5d84689c2fcc59398e59a7c00db6bc8f = string.Empty;
        internal static readonly string format_5f51c30b9d8924126efc6325816da76f = string.Empty;
        internal static readonly string format_874f90ddfc912df3b532fe915e5b0220 = string.Empty;
        internal static readonly string format_8aee5e6776b51fecfb2f0aad54ec4fd9 = string.Empty;
        internal static readonly string format_91a4078491c092fcfb31d61ea9314cc3 = string.Empty;
        internal static readonly string format_97ad074e9e1669ad989fed984e268a98 = string.Empty;
        internal static readonly string format_a7e370ea636b268c11cefc37b63699ba = string.Empty;
        internal static readonly string format_b2f397e17af044b198e43116d560e03a = string.Empty;
        internal static readonly string format_c857c79206330bc048e5c6fd704a57ec = string.Empty;
        internal static readonly string format_eae7ef538a2e82d1f3cbc8ec7cf07125 = string.Empty;
        internal static readonly string format_f0a83cd8ebad89e4868dc80c63e03b2a = string.Empty;
        internal static readonly string format_f96a5b3221d19ed20bc40be03f8abb54 = string.Empty;
        internal static readonly string info_72f3c90698ed1f323b822c20b85cc287 = string.Empty;
        internal static readonly string info_d9bedccc07a8f4a1f245eda60b13886d = string.Empty;
        internal static readonly string logInfo_2dfd040c3026efdfc90fb82e7183acdd = string.Empty;
        internal static readonly string logInfo_628661b9cdf12a52efc61eb45f4eb28f = string.Empty;
        internal static readonly string logInfo_63cc22226fd1186edc6c5995b8b97e8c = string.Empty;
        internal static readonly string logInfo_854abfd74775c8a85d142392fe21f430 = string.Empty;
        internal static readonly string log_info_7c41a639b05066329e861791f8c8c5eb = string.Empty;
        internal static readonly string log_info_8a3eee0868b0ac0e6e3c1e808675698d = string.Empty;
        internal static readonly string log_info_9243fd328fc0eed5a2e7e82880dcb460 = string.Empty;
        internal static readonly string log_info_d0a7404fc1eddac8025655b45e04be5a = string.Empty;
        internal static readonly string log_name_79dd98b05e7126af1c45b34c4a85f3e3 = string.Empty;
        internal static readonly string model_id_ework_210a2ba2dd83d6501cfe63604b7b9121 = string.Empty;
        internal static readonly string orderBy_desc = string.Empty;
        internal static readonly string record_augment_inform_to_b95aa2f07923ae57f2e03a8eb16d52fa = string.Empty;
        internal static readonly string remarkKey_d609df64931a2f2c13de7f749c3dcdd8 = string.Empty;
        internal static readonly string sql_9ee115490c69e515c959cb29ea0a1170 = string.Empty;
        internal static readonly string sql_to183cf96ce97e52528b8b33b65e47eb2 = string.Empty;
        internal static readonly string work_order_id_ewo_e30549497b6e61abb6dc024cadb4e2d4 = string.Empty;
    }
}
