/*
 * Declares the execution graph for form filling. One state detects the element type and moves on
 * to a state named after that type. Each per-type state lists candidate strategies, most of them
 * specific to an application, ahead of generic ones, and every strategy has a single transition to
 * "Success". Each state definition ends with GoTo("Failed"). ExecutionState enumerates a state's
 * strategies one after another, so the order of Execute calls here is the order in which they are
 * tried.
 */
using UiPath.Semantic.Activities.Execution.Engine.Contracts;
using UiPath.Semantic.Activities.Execution.Engine.Executor.Builders;
using UiPath.Semantic.Activities.Execution.Engine.Models;
using UiPath.Semantic.Activities.Execution.Strategies;

namespace UiPath.Semantic.Activities.Execution.Services;

internal static class ExecutorBuilderExtensions
{
    public static IExecutorDefinitionBuilder DetectElementType(this IStateDefinitionBuilder stateBuilder)
    {
        // DetectElementTypeStrategy is expected to record a FormElementType in the context's
        // TypedBag. Predicates are checked top to bottom, so the first matching type decides the
        // next state.
        return stateBuilder
            .Execute<DetectElementTypeStrategy>()
                .On(ctx => Is(ctx, FormElementType.Input)).GoTo("InputDetected")
                .On(ctx => Is(ctx, FormElementType.Checkbox)).GoTo("CheckboxDetected")
                .On(ctx => Is(ctx, FormElementType.RadioButton)).GoTo("RadioButtonDetected")
                .On(ctx => Is(ctx, FormElementType.Datepicker)).GoTo("DatepickerDetected")
                .On(ctx => Is(ctx, FormElementType.Dropdown)).GoTo("DropdownDetected")
                .EndStrategy()
            .GoTo("Failed");
    }

    public static IExecutorDefinitionBuilder ExecuteDatePicker(this IStateDefinitionBuilder stateBuilder)
    {
        // The more general TypeIntoDatepickerStrategy comes last among the date picker strategies.
        return stateBuilder
            .Execute<NetSuiteTypeIntoDatepickerStrategy>()
                .On(Always).GoTo("Success")
                .EndStrategy()
            .Execute<WorkdayTypeIntoDatepickerStrategy>()
                .On(Always).GoTo("Success")
                .EndStrategy()
            .Execute<SAPFioriTypeIntoDatepickerStrategy>()
                .On(Always).GoTo("Success")
                .EndStrategy()
            .Execute<TypeIntoDatepickerStrategy>()
                .On(Always).GoTo("Success")
                .EndStrategy()
            .GoTo("Failed");
    }   

    public static IExecutorDefinitionBuilder ExecuteCheckbox(this IStateDefinitionBuilder stateBuilder)
    {
        return stateBuilder
            .Execute<CheckStrategy>()
                .On(Always).GoTo("Success")
                .EndStrategy()
            .GoTo("Failed");
    }

    public static IExecutorDefinitionBuilder ExecuteRadioButton(this IStateDefinitionBuilder stateBuilder)
    {
        // RadioButtonGroupStrategy is listed before PlainRadioButtonStrategy.
        return stateBuilder
            .Execute<RadioButtonGroupStrategy>()
                .On(Always).GoTo("Success")
                .EndStrategy()
            .Execute<PlainRadioButtonStrategy>()
                .On(Always).GoTo("Success")
                .EndStrategy()
            .GoTo("Failed");
    }

    public static IExecutorDefinitionBuilder ExecuteInput(this IStateDefinitionBuilder stateBuilder)
    {
        // Order: NetSuite first, then web input, then desktop input.
        return stateBuilder
            .Execute<NetSuiteTypeIntoStrategy>()
                .On(Always).GoTo("Success")
                .EndStrategy()
            .Execute<TypeIntoWebInputStrategy>()
                .On(Always).GoTo("Success")
                .EndStrategy()
            .Execute<TypeIntoDesktopInputStrategy>()
                .On(Always).GoTo("Success")
                .EndStrategy()
            .GoTo("Failed");
    }

    public static IExecutorDefinitionBuilder ExecuteDropdown(this IStateDefinitionBuilder stateBuilder)
    {
        // Seven dropdown strategies follow in sequence: native select, then application-specific
        // ones, then generic web, and vision last.
        return stateBuilder
            .Execute<NativeSelectItemStrategy>()
                .On(Always).GoTo("Success")
                .EndStrategy()
            .Execute<CoupaSelectItemStrategy>()
                .On(Always).GoTo("Success")
                .EndStrategy()
            .Execute<NetSuiteSelectItemStrategy>()
                .On(Always).GoTo("Success")
                .EndStrategy()
            .Execute<WorkdaySelectItemStrategy>()
                .On(Always).GoTo("Success")
                .EndStrategy()
            .Execute<DynamicsSelectItemStrategy>()
                .On(Always).GoTo("Success")
                .EndStrategy()
            .Execute<GenericWebSelectItemStrategy>()
                .On(Always).GoTo("Success")
                .EndStrategy()
            .Execute<VisionSelectItemStrategy>()
                .On(Always).GoTo("Success")
                .EndStrategy()
            .GoTo("Failed");
    }

    private static bool Is(IExecutionContext ctx, FormElementType type)
    {
        // Input is passed as the fallback. When the bag holds no detected type, Is(ctx, Input) is
        // true, and the first transition sends the flow to "InputDetected".
        return ctx.TypedBag.Get("FormElementType", FormElementType.Input) == type;
    }

    /// <summary>
    /// Accepts every context, so a strategy's single transition to "Success" is taken whenever it
    /// is evaluated.
    /// </summary>
    private static bool Always(IExecutionContext ctx) => true;
}
