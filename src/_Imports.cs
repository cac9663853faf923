/*
 * Declares an empty component whose render method writes nothing and holds no state.
 */
namespace LANDELIN.Mobiscroll.Blazor
{
    public class _Imports : Microsoft.AspNetCore.Components.ComponentBase
    {
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
        {
        }
    }
}
