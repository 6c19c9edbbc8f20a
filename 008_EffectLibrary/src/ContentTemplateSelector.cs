/*
 * Picks a data template for ContentViewItem data by looking up the item's TemplateKey as a
 * resource, starting from the container element.
 */
using System.Windows;
using System.Windows.Controls;

namespace EffectLibrary
{
    public class ContentTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            ContentViewItem myItem = item as ContentViewItem;
            if (myItem != null)
            {
                 FrameworkElement element = container as FrameworkElement;
                    if (element != null)
                    {
                       // FindResource throws when no resource has this key, so only a found
                       // resource that is not a DataTemplate falls through to the base selector.
                       DataTemplate template = element.FindResource(myItem.TemplateKey) as DataTemplate;
                       if (template != null)
                       {
                         return template;
                       }
                    }   
            }
            return base.SelectTemplate(item, container);
        }
    }
}
