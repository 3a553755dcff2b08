/*
 * Builds in code the visual for one row of the terminal's order list: a 60-unit-high grid showing
 * an item's name, its amount and a quantity button, with a thin separator along its bottom edge.
 * LoadDataTemplate creates a new set of controls, bindings, converters and triggers on every call,
 * and each set reads its own data item through the grid's binding context. Resources and named
 * elements come from FindResource and FindByName, which search parentValues first. FindResource
 * then also tries the application dictionary. Both lookups run while the row is built, so anything
 * missing at that moment becomes null.
 */
namespace Veltator.Prisanix.ClientV2.UI.Pages.Terminal
{
    public partial class TerminalPage : global::Xamarin.Forms.ContentPage
    {
        private sealed partial class TerminalListItemTemplate
        {
            /// <summary>
            /// Returns a new root grid on every call, so no control, converter or trigger is shared
            /// between rows. Resource and name lookups happen here, once per call, not when the
            /// bound values later change.
            /// </summary>
            internal object LoadDataTemplate() {
                global::Xamarin.Forms.Grid __rootgridTerminalItem = new global::Xamarin.Forms.Grid() {StyleId = "gridTerminalItem"};
                // The grid gets its own name scope, and "gridTerminalItem" is registered in it.
                // Names used inside one row therefore stay separate from those in other rows and
                // from the page's scope.
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(__rootgridTerminalItem, new global::Xamarin.Forms.Internals.NameScope());
                global::Xamarin.Forms.Internals.NameScope.GetNameScope(__rootgridTerminalItem).RegisterName ("gridTerminalItem", __rootgridTerminalItem);
                __rootgridTerminalItem.StyleId = __rootgridTerminalItem.StyleId ?? "gridTerminalItem";
                __rootgridTerminalItem.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0d));
                __rootgridTerminalItem.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0d));
                // The background comes from IsTableNew through the converter stored under
                // "tableBackground". If that resource is not found, the cast of null succeeds and
                // the binding carries no converter.
                global::Xamarin.Forms.BindingBase __backgroundColorBinding1 = new global::Xamarin.Forms.Binding("IsTableNew", converter: (global::Xamarin.Forms.IValueConverter)FindResource("tableBackground"));
                __rootgridTerminalItem.SetBinding(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, __backgroundColorBinding1);
                // Column one takes whatever width is left after the fixed columns of 70 and 62.
                // With a row 400 units wide, the name column gets 400 − 70 − 62 = 268.
                __rootgridTerminalItem.SetValue(global::Xamarin.Forms.Grid.ColumnDefinitionsProperty, new global::Xamarin.Forms.ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,70,62")  );
                __rootgridTerminalItem.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 60d);
                // With a height of 60 and no row spacing, the star row gets 59 units and the
                // second row gets 1.
                __rootgridTerminalItem.SetValue(global::Xamarin.Forms.Grid.RowDefinitionsProperty, new global::Xamarin.Forms.RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("*,1")  );
                __rootgridTerminalItem.SetValue(global::Xamarin.Forms.Grid.RowSpacingProperty, 0d);
                // When IsResidenceTaxItem is true, this trigger paints the grid's background with
                // the fixed color below. That is applied on top of the background bound from
                // IsTableNew.
                global::Xamarin.Forms.BindingBase __BindingBase_1 = new global::Xamarin.Forms.Binding("IsResidenceTaxItem");
                global::Xamarin.Forms.Setter __Setter_1 = new global::Xamarin.Forms.Setter {Property = global::Xamarin.Forms.VisualElement.BackgroundColorProperty};
                __Setter_1.Value = new global::Xamarin.Forms.Color(1.0d, 1.0d, 0.8784313797950745d, 1.0d);
                global::Xamarin.Forms.DataTrigger __DataTrigger_1 = new global::Xamarin.Forms.DataTrigger (typeof(global::Xamarin.Forms.Grid)) {Binding = __BindingBase_1, Value = "True"};
                __DataTrigger_1.Setters.Add(__Setter_1);
                ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.TriggerBase>)__rootgridTerminalItem.GetValue(global::Xamarin.Forms.VisualElement.TriggersProperty)).Add(__DataTrigger_1);
                // The tap command is read from the binding context of the element named
                // "terminalList", found once at build time. If no such name is found, the source
                // is null and the path is resolved against the row's own data item instead.
                global::Xamarin.Forms.BindingBase __TapGestureRecognizer_1_CommandProperty_bindingvalue = new global::Xamarin.Forms.Binding("BindingContext.OpenTerminalItemDialogCommand", source: FindByName("terminalList"));
                var __TapGestureRecognizer_1 = new global::Xamarin.Forms.TapGestureRecognizer();
                __TapGestureRecognizer_1.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandProperty, __TapGestureRecognizer_1_CommandProperty_bindingvalue);
                // The path "." passes the whole row item as the command parameter, so the command
                // knows which line was tapped.
                global::Xamarin.Forms.BindingBase __BindingBase_2 = new global::Xamarin.Forms.Binding(".");
                __TapGestureRecognizer_1.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandParameterProperty, __BindingBase_2);
                __rootgridTerminalItem.GestureRecognizers.Add(__TapGestureRecognizer_1);
                global::Xamarin.Forms.Label __Label_1 = new global::Xamarin.Forms.Label();
                __Label_1.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 0)  ;
                // The 20-unit left padding indents the name from the row's edge. The other sides
                // stay at zero, so the text is vertically centred within the 59-unit row.
                __Label_1.SetValue(global::Xamarin.Forms.Label.PaddingProperty, new global::Xamarin.Forms.Thickness(20d, 0d, 0d, 0d) )  ;
                __Label_1.SetValue(global::Xamarin.Forms.Label.FontAttributesProperty, new global::Xamarin.Forms.FontAttributesConverter().ConvertFromInvariantString("Bold")  );
                __Label_1.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Start)  ;
                __Label_1.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center)  ;
                // The converter's flag is bound with the grid as its source. It therefore reads
                // IsNameChanged from the same row item whose Name is shown. This works only
                // because the converter is created anew for each row; a shared instance would hold
                // a single row's flag.
                global::Xamarin.Forms.BindingBase __HasChangeConverter_1_BooleanParameter_bindingvalue = new global::Xamarin.Forms.Binding("BindingContext.IsNameChanged", source: __rootgridTerminalItem);
                var __HasChangeConverter_1 = new global::Veltator.Prisanix.ClientV2.UI.Converters.HasChangeConverter();
                __HasChangeConverter_1.SetBinding(global::Veltator.Prisanix.ClientV2.UI.Converters.HasChangeConverter.BooleanParameterProperty, __HasChangeConverter_1_BooleanParameter_bindingvalue);
                global::Xamarin.Forms.BindingBase __BindingBase_3 = new global::Xamarin.Forms.Binding("Name", converter: (global::Xamarin.Forms.IValueConverter)__HasChangeConverter_1);
                __Label_1.SetBinding(global::Xamarin.Forms.Label.TextProperty, __BindingBase_3);
                // There are two triggers on HasSpecialOffer, one for true and one for false, and
                // each sets its own text color. A value that matches neither, such as null, leaves
                // the label's default color in place.
                global::Xamarin.Forms.BindingBase __BindingBase_4 = new global::Xamarin.Forms.Binding("HasSpecialOffer");
                global::Xamarin.Forms.Setter __Setter_2 = new global::Xamarin.Forms.Setter {Property = global::Xamarin.Forms.Label.TextColorProperty};
                __Setter_2.Value = new global::Xamarin.Forms.Color(0.9254902005195618d, 0.4901960790157318d, 0.2705882489681244d, 1.0d);
                global::Xamarin.Forms.DataTrigger __DataTrigger_2 = new global::Xamarin.Forms.DataTrigger (typeof(global::Xamarin.Forms.Label)) {Binding = __BindingBase_4, Value = "True"};
                __DataTrigger_2.Setters.Add(__Setter_2);
                ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.TriggerBase>)__Label_1.GetValue(global::Xamarin.Forms.VisualElement.TriggersProperty)).Add(__DataTrigger_2);
                global::Xamarin.Forms.BindingBase __BindingBase_5 = new global::Xamarin.Forms.Binding("HasSpecialOffer");
                global::Xamarin.Forms.Setter __Setter_3 = new global::Xamarin.Forms.Setter {Property = global::Xamarin.Forms.Label.TextColorProperty};
                // The false case uses the shared resource color rather than a fixed value, so it
                // follows whatever "UWP_DefaultTextColor" holds at build time.
                __Setter_3.Value = FindResource("UWP_DefaultTextColor");
                global::Xamarin.Forms.DataTrigger __DataTrigger_3 = new global::Xamarin.Forms.DataTrigger (typeof(global::Xamarin.Forms.Label)) {Binding = __BindingBase_5, Value = "False"};
                __DataTrigger_3.Setters.Add(__Setter_3);
                ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.TriggerBase>)__Label_1.GetValue(global::Xamarin.Forms.VisualElement.TriggersProperty)).Add(__DataTrigger_3);
                __rootgridTerminalItem.Children.Add(__Label_1);
                global::Xamarin.Forms.Label __Label_2 = new global::Xamarin.Forms.Label();
                // The amount sits in the 70-unit column, aligned to its end. Its right edge
                // therefore meets the quantity column.
                __Label_2.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1)  ;
                __Label_2.SetValue(global::Xamarin.Forms.Label.FontAttributesProperty, new global::Xamarin.Forms.FontAttributesConverter().ConvertFromInvariantString("Bold")  );
                __Label_2.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.End)  ;
                __Label_2.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center)  ;
                // This works the same way as the name label: a new converter per row gets
                // IsPriceChanged from the grid's row item as its flag.
                global::Xamarin.Forms.BindingBase __HasChangeConverter_2_BooleanParameter_bindingvalue = new global::Xamarin.Forms.Binding("BindingContext.IsPriceChanged", source: __rootgridTerminalItem);
                var __HasChangeConverter_2 = new global::Veltator.Prisanix.ClientV2.UI.Converters.HasChangeConverter();
                __HasChangeConverter_2.SetBinding(global::Veltator.Prisanix.ClientV2.UI.Converters.HasChangeConverter.BooleanParameterProperty, __HasChangeConverter_2_BooleanParameter_bindingvalue);
                // The number appears with two decimals, 12.5 showing as "12,50". The value passes
                // through the converter first and is formatted afterwards.
                global::Xamarin.Forms.BindingBase __BindingBase_6 = new global::Xamarin.Forms.Binding("Amount", converter: (global::Xamarin.Forms.IValueConverter)__HasChangeConverter_2, stringFormat: "{0:N2}");
                __Label_2.SetBinding(global::Xamarin.Forms.Label.TextProperty, __BindingBase_6);
                // HasDiscount switches the amount's color between a fixed value when true and the
                // "UWP_DefaultTextColor" resource when false.
                global::Xamarin.Forms.BindingBase __BindingBase_7 = new global::Xamarin.Forms.Binding("HasDiscount");
                global::Xamarin.Forms.Setter __Setter_4 = new global::Xamarin.Forms.Setter {Property = global::Xamarin.Forms.Label.TextColorProperty};
                __Setter_4.Value = new global::Xamarin.Forms.Color(0.11372549086809158d, 0.6745098233222961d, 0.019607843831181526d, 1.0d);
                global::Xamarin.Forms.DataTrigger __DataTrigger_4 = new global::Xamarin.Forms.DataTrigger (typeof(global::Xamarin.Forms.Label)) {Binding = __BindingBase_7, Value = "True"};
                __DataTrigger_4.Setters.Add(__Setter_4);
                ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.TriggerBase>)__Label_2.GetValue(global::Xamarin.Forms.VisualElement.TriggersProperty)).Add(__DataTrigger_4);
                global::Xamarin.Forms.BindingBase __BindingBase_8 = new global::Xamarin.Forms.Binding("HasDiscount");
                global::Xamarin.Forms.Setter __Setter_5 = new global::Xamarin.Forms.Setter {Property = global::Xamarin.Forms.Label.TextColorProperty};
                __Setter_5.Value = FindResource("UWP_DefaultTextColor");
                global::Xamarin.Forms.DataTrigger __DataTrigger_5 = new global::Xamarin.Forms.DataTrigger (typeof(global::Xamarin.Forms.Label)) {Binding = __BindingBase_8, Value = "False"};
                __DataTrigger_5.Setters.Add(__Setter_5);
                ((global::System.Collections.Generic.ICollection<global::Xamarin.Forms.TriggerBase>)__Label_2.GetValue(global::Xamarin.Forms.VisualElement.TriggersProperty)).Add(__DataTrigger_5);
                __rootgridTerminalItem.Children.Add(__Label_2);
                // The quantity button sits in the 62-unit last column. An 8-unit right margin
                // leaves 54 units, and the 40-unit-wide button is aligned to the end of that
                // space.
                global::Veltator.Prisanix.ClientV2.UI.Renderers.CustomButton __CustomButton_1 = new global::Veltator.Prisanix.ClientV2.UI.Renderers.CustomButton();
                __CustomButton_1.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 2)  ;
                __CustomButton_1.SetValue(global::Xamarin.Forms.View.MarginProperty, new global::Xamarin.Forms.Thickness(0d, 0d, 8d, 0d) )  ;
                __CustomButton_1.SetValue(global::Xamarin.Forms.Button.PaddingProperty, new global::Xamarin.Forms.Thickness(0d) )  ;
                __CustomButton_1.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, new global::Xamarin.Forms.Color(0.3450980484485626d, 0.7098039388656616d, 0.8666666746139526d, 1.0d) )  ;
                // The button type is set to Clear through a property of the custom button class;
                // how that looks is decided by its renderer.
                __CustomButton_1.SetValue(global::Veltator.Prisanix.ClientV2.UI.Renderers.CustomButton.ButtonTypeProperty, global::Veltator.Prisanix.ClientV2.Common.CustomButtonType.Clear)  ;
                // The quantity command comes from the binding context of the element named "page".
                // It receives the row item as its parameter, just as the row's tap command does.
                global::Xamarin.Forms.BindingBase __BindingBase_9 = new global::Xamarin.Forms.Binding("BindingContext.OpenQuantityDialogCommand", source: FindByName("page"));
                __CustomButton_1.SetBinding(global::Xamarin.Forms.Button.CommandProperty, __BindingBase_9);
                global::Xamarin.Forms.BindingBase __BindingBase_10 = new global::Xamarin.Forms.Binding(".");
                __CustomButton_1.SetBinding(global::Xamarin.Forms.Button.CommandParameterProperty, __BindingBase_10);
                __CustomButton_1.SetValue(global::Xamarin.Forms.Button.FontAttributesProperty, new global::Xamarin.Forms.FontAttributesConverter().ConvertFromInvariantString("Bold")  );
                // The font size depends on Quantity through the "QuantityFontSizeConverter"
                // resource, and the text shows the same Quantity. The number and its size
                // therefore change together.
                global::Xamarin.Forms.BindingBase __BindingBase_11 = new global::Xamarin.Forms.Binding("Quantity", converter: (global::Xamarin.Forms.IValueConverter)FindResource("QuantityFontSizeConverter"));
                __CustomButton_1.SetBinding(global::Xamarin.Forms.Button.FontSizeProperty, __BindingBase_11);
                __CustomButton_1.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 40d)  ;
                __CustomButton_1.SetValue(global::Xamarin.Forms.View.HorizontalOptionsProperty, global::Xamarin.Forms.LayoutOptions.End)  ;
                global::Xamarin.Forms.BindingBase __BindingBase_12 = new global::Xamarin.Forms.Binding("Quantity");
                __CustomButton_1.SetBinding(global::Xamarin.Forms.Button.TextProperty, __BindingBase_12);
                // This assigns the property directly instead of binding it. The resource must
                // exist and hold a Color, because the result of the lookup is unboxed to a Color
                // here.
                __CustomButton_1.TextColor = (global::Xamarin.Forms.Color)FindResource("UWP_DefaultBackgroundColor");
                __CustomButton_1.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.Center)  ;
                __CustomButton_1.SetValue(global::Xamarin.Forms.VisualElement.WidthRequestProperty, 40d)  ;
                // A tap recognizer on the button gets the same command and the row item as its
                // parameter. Taps are then handled through the recognizer as well as through the
                // button's own Command.
                global::Xamarin.Forms.BindingBase __TapGestureRecognizer_2_CommandProperty_bindingvalue = new global::Xamarin.Forms.Binding("BindingContext.OpenQuantityDialogCommand", source: FindByName("page"));
                var __TapGestureRecognizer_2 = new global::Xamarin.Forms.TapGestureRecognizer();
                __TapGestureRecognizer_2.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandProperty, __TapGestureRecognizer_2_CommandProperty_bindingvalue);
                global::Xamarin.Forms.BindingBase __BindingBase_13 = new global::Xamarin.Forms.Binding(".");
                __TapGestureRecognizer_2.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandParameterProperty, __BindingBase_13);
                __CustomButton_1.GestureRecognizers.Add(__TapGestureRecognizer_2);
                __rootgridTerminalItem.Children.Add(__CustomButton_1);
                // The 1-unit box spans all three columns at the bottom of the first row, which
                // draws the divider line under each entry.
                global::Xamarin.Forms.BoxView __BoxView_1 = new global::Xamarin.Forms.BoxView();
                __BoxView_1.SetValue(global::Xamarin.Forms.Grid.RowProperty, 0)  ;
                __BoxView_1.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 3)  ;
                __BoxView_1.SetValue(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, new global::Xamarin.Forms.Color(0.8980392217636108d, 0.8980392217636108d, 0.8980392217636108d, 1.0d) )  ;
                __BoxView_1.SetValue(global::Xamarin.Forms.VisualElement.HeightRequestProperty, 1d)  ;
                __BoxView_1.SetValue(global::Xamarin.Forms.View.VerticalOptionsProperty, global::Xamarin.Forms.LayoutOptions.End)  ;
                __rootgridTerminalItem.Children.Add(__BoxView_1);
                return __rootgridTerminalItem;
            }

            /// <summary>
            /// Returns the value under the first VisualElement in parentValues whose own Resources
            /// holds the key, then falls back to the application's resources, else null. Order
            /// matters: if "tableBackground" is in both a listed element and the application, the
            /// element's value wins. Each listed element is checked on its own, without walking its
            /// ancestors.
            /// </summary>
            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (object parent in parentValues)
                    {
                        // Entries that are not VisualElements, or have no resource dictionary, are
                        // skipped rather than ending the search.
                        if (parent is global::Xamarin.Forms.VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
                            return value;
                    }
                }
                // Application.Current and its Resources are both checked for null, so a lookup
                // made before an application exists returns null instead of throwing.
                if (global::Xamarin.Forms.Application.Current != null && global::Xamarin.Forms.Application.Current.Resources != null && global::Xamarin.Forms.Application.Current.Resources.TryGetValue(key, out object appValue))
                    return appValue;
                return null;
            }

            /// <summary>
            /// Returns the first object registered under the name in the name scope of any
            /// BindableObject in parentValues, taken in list order. There is no application-level
            /// fallback, so a name found nowhere returns null.
            /// </summary>
            private object FindByName(string name)
            {
                if (parentValues == null)
                    return null;
                foreach (object parent in parentValues)
                {
                    if (parent is global::Xamarin.Forms.BindableObject bindable)
                    {
                        // Not every bindable object carries a name scope. The null-conditional
                        // call turns a missing scope into a skipped entry, and the search moves on
                        // to the next parent.
                        object found = global::Xamarin.Forms.Internals.NameScope.GetNameScope(bindable)?.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }
                return null;
            }
        }
    }
}
