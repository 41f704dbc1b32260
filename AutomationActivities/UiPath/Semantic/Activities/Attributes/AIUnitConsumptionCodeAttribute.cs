/*
 * Field attribute that holds one consumption code string, set in the constructor and read-only
 * afterwards.
 */
namespace UiPath.Semantic.Activities.Attributes;

[AttributeUsage(AttributeTargets.Field)]
internal class AIUnitConsumptionCodeAttribute : Attribute
{
    public AIUnitConsumptionCodeAttribute(string consumptionCode)
    {
        ConsumptionCode = consumptionCode;
    }

    public string ConsumptionCode { get; }
}
