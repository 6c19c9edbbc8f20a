/*
 * Provides INotifyPropertyChanged for view models, raising PropertyChanged from a property name
 * given as a string or taken from a lambda expression.
 */
using System;
using System.IO.Compression;
using System.Windows;
using System.ComponentModel;
using System.Drawing.Imaging;

namespace FolderBrowser
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public ViewModelBase()
        {
        }

        protected virtual void OnPropertyChanged(string propName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        /// <summary>
        /// Takes the member name from a lambda such as () =&gt; Msg and raises it as "Msg"; a
        /// lambda whose body is not a member access raises nothing.
        /// </summary>
        protected void OnPropertyChanged<T>(System.Linq.Expressions.Expression<Func<T>> propertyExpression)
        {
            if (propertyExpression.Body.NodeType == System.Linq.Expressions.ExpressionType.MemberAccess)
            {
                var caller = ((System.Linq.Expressions.MemberExpression)propertyExpression.Body).Member.Name;
                OnPropertyChanged(caller);
            }
        }

    }
}
