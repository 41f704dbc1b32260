namespace UiPath.Core
{
    internal static class HResultExtensions
    {
        private const int InterfaceFacility = 4;
        private const int FirstInterfaceCode = 0x200;

        /// <summary>
        /// Whether the HRESULT is an error that the automation driver raises itself: a failure of
        /// the interface facility, with a code past those that COM keeps for its own, such as
        /// 0x800402E3. Its message is meant for the user.
        /// </summary>
        public static bool IsUiPathErrorCode(this int hresult)
        {
            return hresult < 0 && ((hresult >> 16) & 0x1FFF) == InterfaceFacility && (hresult & 0xFFFF) >= FirstInterfaceCode;
        }
    }
}
