/*
 * Holds one service cost as a public double field.
 */
namespace AssistantDataProvider
{
    public class ServiceCostInfo
    {
        public double Cost;
    }
}
