/*
 * Chooses the data template for each ConvertResult row in a log list. A Result text containing the
 * success word gets the resource keyed convertLogTemplateS; any other text gets
 * convertLogTemplateF.
 */
using System;   
using System.Windows.Controls;
using System.Windows;

namespace ProTRANS
{
    public class LogListTemplateSelector : DataTemplateSelector
    {
        public DataTemplate SuccessTemplate { get; set; }
        public DataTemplate FailureTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null)
            {
                return null;
            }
        
            FrameworkElement element = container as FrameworkElement;
        
            if (element != null)
            {
                string s = ((ConvertResult)item).Result;
                if( s.IndexOf("成功") != -1 )
                {
                    // The template is looked up from the container on every call, walking up its
                    // resource scopes. FindResource throws if the key is missing. The result is
                    // also stored in the matching property.
                    SuccessTemplate = element.FindResource("convertLogTemplateS") as DataTemplate;
                    return SuccessTemplate;
                }
                else
                {
                    FailureTemplate = element.FindResource("convertLogTemplateF") as DataTemplate;
                    return FailureTemplate;
                }
            }

            return null;
        }
    }
}
