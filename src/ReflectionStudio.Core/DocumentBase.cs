/*
 * User control base that receives shell parameters through SetUp; the base SetUp does nothing.
 */
namespace ReflectionStudio.Components.UserControls
{
    using System.Collections.Generic;
    using System.Windows.Controls;

    public class DocumentBase : UserControl
    {
        public virtual void SetUp(Dictionary<string, object> dicParamater)
        {
        }
    }
}
