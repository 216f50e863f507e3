/*
 * Holds image type codes for form items; MyMCBPic, 0, is the only one.
 */
namespace TeltaLix
{
    public class FormItemImageTypes
    {
        public const int MyMCBPic = 0;
    }
}
