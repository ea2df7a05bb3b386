namespace Squared.Render { internal class RenderPlaceholder { } }
