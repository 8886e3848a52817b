/*
 * Stand-in for the device's Microsoft.WindowsCE.Forms assembly, which exists only on the phone.
 * LED.cs and ResizeServices.cs name its namespace and use nothing from it.
 */
namespace Microsoft.WindowsCE.Forms
{
}
