/*
 * Carries one public ButtonType field; the constructor sets nothing.
 */
namespace DSS.DeviceOperation
{
    public class HIDOperation
    {
        public ButtonType buttonType;

        public HIDOperation()
        {
        }
    }
}
