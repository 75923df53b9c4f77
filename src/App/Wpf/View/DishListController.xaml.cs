/*
 * A WPF control that lists an order's dishes collapsed to a few rows, with a button panel to
 * expand them, and colours itself by order status. Assigning DishList drives almost everything:
 * its change callback computes the full and collapsed heights through GetHeight, the hidden-row
 * count, the button panel visibility, the expand caption and the arrow icon paths. OrderStatus
 * picks the background brush and the arrow icons. The DishList callback reads HeightElement,
 * CountVisibilityElements and OrderStatus, so those need their values before DishList is set for
 * the results to match them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MiniCallCenter.App.Wpf.Helpers;
using MiniCallCenter.App.Wpf.Model;
using MiniCallCenter.App.Wpf.Resource.Localization;

namespace MiniCallCenter.App.Wpf.View;

public partial class DishListController
{
    /// <summary>
    /// Icon folder next to the executing assembly; if the directory name is null, the empty string
    /// turns this into a relative path resolved against the current directory.
    /// </summary>
    private static readonly string IconsPath = Path.Combine(
        Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty,
        "App\\Wpf\\Resource\\Icons");

    public static readonly DependencyProperty DishListProperty =

        DependencyProperty.Register(
            nameof(DishList), typeof(ObservableCollection<OrderDishDto>),
            typeof(DishListController),
            new PropertyMetadata(null, delegate(DependencyObject o, DependencyPropertyChangedEventArgs args)
            {
                // A null new value leaves every value derived from the previous list in place.
                if (o is not DishListController control || args.NewValue == null)
                {
                    return;
                }

                // Writing back the value the property already holds changes nothing and does not
                // raise this callback again.
                control.DishList = (ObservableCollection<OrderDishDto>)args.NewValue;
                // MaxHeightList covers every dish, ActualHeightList only the first
                // CountVisibilityElements; with rows of 10, four dishes of which one has
                // modifications, and 3 visible, the full height is 54 and the collapsed height is
                // 44 or 34, depending on whether that dish is among the first three.
                control.MaxHeightList = GetHeight(control.DishList, control.HeightElement);
                control.ActualHeightList =
                    GetHeight(control.DishList.Take(control.CountVisibilityElements), control.HeightElement);
                // Five dishes with 3 visible give 2 hidden; three or fewer give 0.
                control.CountHideElements = control.DishList.Count <= control.CountVisibilityElements
                    ? 0
                    : control.DishList.Count - control.CountVisibilityElements;
                // Also set here because assigning CountHideElements the value it already holds
                // does not raise its callback, which would leave the panel unchanged.
                control.ButtonPanel.Visibility = control.CountHideElements == 0
                    ? Visibility.Collapsed
                    : Visibility.Visible;
                // The total dish count is passed as the format argument to Widget.ShowAll, and the
                // result is upper-cased.
                control.TextElementCollapseButton = string.Format(Widget.ShowAll, control.DishList.Count).ToUpper();
                // Uses the current OrderStatus; a later status change picks the icons again in the
                // OrderStatus callback.
                control.ArrowDownPath = control.OrderStatus == DeliveryOrderStatus.New
                    ? Path.Combine(IconsPath, "ArrowDownWithoutBorder.svg")
                    : Path.Combine(IconsPath, "ArrowDownWithinBorder.svg");
                control.ArrowUpPath = control.OrderStatus == DeliveryOrderStatus.New
                    ? Path.Combine(IconsPath, "ArrowUpWithoutBorder.svg")
                    : Path.Combine(IconsPath, "ArrowUpWithinBorder.svg");
            }));

    /// <summary>
    /// Null until a non-null DishList arrives or OrderStatus changes, because only those callbacks
    /// assign it.
    /// </summary>
    public static readonly DependencyProperty ArrowDownPathProperty =

        DependencyProperty.Register(
            nameof(ArrowDownPath), typeof(string),
            typeof(DishListController),
            new PropertyMetadata(null));

    public static readonly DependencyProperty ArrowUpPathProperty =

        DependencyProperty.Register(
            nameof(ArrowUpPath), typeof(string),
            typeof(DishListController),
            new PropertyMetadata(null));

    /// <summary>
    /// Caption for the expand button, set only by the DishList callback.
    /// </summary>
    public static readonly DependencyProperty TextElementCollapseButtonProperty =

        DependencyProperty.Register(
            nameof(TextElementCollapseButton), typeof(string),
            typeof(DishListController),
            new PropertyMetadata(null));

    public string ArrowDownPath
    {
        get => (string)GetValue(ArrowDownPathProperty);
        set => SetValue(ArrowDownPathProperty, value);
    }

    public string ArrowUpPath
    {
        get => (string)GetValue(ArrowUpPathProperty);
        set => SetValue(ArrowUpPathProperty, value);
    }

    public string TextElementCollapseButton
    {
        get => (string)GetValue(TextElementCollapseButtonProperty);
        set => SetValue(TextElementCollapseButtonProperty, value);
    }

    public DishListController()
    {
        InitializeComponent();

        // The two flip handlers only swap which button is visible; they change neither the list
        // nor its heights.
        ButtonFlipDown.Click += delegate(object sender, RoutedEventArgs args)
        {
            ButtonFlipUp.Visibility = Visibility.Visible;
            ButtonFlipDown.Visibility = Visibility.Collapsed;
        };

        ButtonFlipUp.Click += delegate(object sender, RoutedEventArgs args)
        {
            ButtonFlipUp.Visibility = Visibility.Collapsed;
            ButtonFlipDown.Visibility = Visibility.Visible;
        };
    }

    public ObservableCollection<OrderDishDto> DishList
    {
        get => (ObservableCollection<OrderDishDto>)GetValue(DishListProperty);
        set => SetValue(DishListProperty, value);
    }

    /// <summary>
    /// Row height used by GetHeight, 10 by default. Changing it later does not recompute any height
    /// until DishList is assigned again.
    /// </summary>
    public static readonly DependencyProperty HeightElementProperty =

        DependencyProperty.Register(
            nameof(HeightElement), typeof(double),
            typeof(DishListController),
            new PropertyMetadata(10.0, delegate(DependencyObject o, DependencyPropertyChangedEventArgs args)
            {
                if (o is not DishListController control)
                {
                    return;
                }

                control.HeightElement = (double)args.NewValue;
            }));

    public double HeightElement
    {
        get => (double)GetValue(HeightElementProperty);
        set => SetValue(HeightElementProperty, value);
    }

    /// <summary>
    /// Number of rows shown while collapsed, 3 by default.
    /// </summary>
    public static readonly DependencyProperty CountVisibilityElementsProperty =

        DependencyProperty.Register(
            nameof(CountVisibilityElements), typeof(int),
            typeof(DishListController),
            new PropertyMetadata(3, delegate(DependencyObject o, DependencyPropertyChangedEventArgs args)
            {
                if (o is not DishListController control)
                {
                    return;
                }

                control.CountVisibilityElements = (int)args.NewValue;
                // Only the collapsed height is recomputed here; MaxHeightList, CountHideElements
                // and the button panel keep the values from the last DishList.
                if (control.DishList != null)
                {
                    control.ActualHeightList =
                        GetHeight(control.DishList.Take(control.CountVisibilityElements), control.HeightElement);
                }
            }));

    public int CountVisibilityElements
    {
        get => (int)GetValue(CountVisibilityElementsProperty);
        set => SetValue(CountVisibilityElementsProperty, value);
    }

    /// <summary>
    /// Computed by the DishList and CountVisibilityElements callbacks, so a value set from outside
    /// is overwritten on the next recomputation.
    /// </summary>
    public static readonly DependencyProperty ActualHeightListProperty =

        DependencyProperty.Register(
            nameof(ActualHeightList), typeof(double),
            typeof(DishListController),
            new PropertyMetadata(0.0, delegate(DependencyObject o, DependencyPropertyChangedEventArgs args)
            {
                if (o is not DishListController control)
                {
                    return;
                }

                control.ActualHeightList = (double)args.NewValue;
            }));

    public double ActualHeightList
    {
        get => (double)GetValue(ActualHeightListProperty);
        set => SetValue(ActualHeightListProperty, value);
    }

    /// <summary>
    /// Computed by the DishList callback, so a value set from outside is overwritten when DishList
    /// changes.
    /// </summary>
    public static readonly DependencyProperty MaxHeightListProperty =

        DependencyProperty.Register(
            nameof(MaxHeightList), typeof(double),
            typeof(DishListController),
            new PropertyMetadata(0.0, delegate(DependencyObject o, DependencyPropertyChangedEventArgs args)
            {
                if (o is not DishListController control)
                {
                    return;
                }

                control.MaxHeightList = (double)args.NewValue;
            }));

    public double MaxHeightList
    {
        get => (double)GetValue(MaxHeightListProperty);
        set => SetValue(MaxHeightListProperty, value);
    }

    public static readonly DependencyProperty CountHideElementsProperty =

        DependencyProperty.Register(
            nameof(CountHideElements), typeof(int),
            typeof(DishListController),
            new PropertyMetadata(0, delegate(DependencyObject o, DependencyPropertyChangedEventArgs args)
            {
                if (o is not DishListController control)
                {
                    return;
                }

                control.CountHideElements = (int)args.NewValue;
                // Keeps the button panel in step when CountHideElements is set directly: it is
                // shown only when at least one row is hidden.
                control.ButtonPanel.Visibility = (int)args.NewValue == 0 ? Visibility.Collapsed : Visibility.Visible;
            }));

    public int CountHideElements
    {
        get => (int)GetValue(CountHideElementsProperty);
        set => SetValue(CountHideElementsProperty, value);
    }

    /// <summary>
    /// The default New raises no callback, so background, foreground and icons stay as styled until
    /// the status first changes.
    /// </summary>
    public static readonly DependencyProperty OrderStatusProperty =

        DependencyProperty.Register(
            nameof(OrderStatus), typeof(DeliveryOrderStatus),
            typeof(DishListController),
            new PropertyMetadata(DeliveryOrderStatus.New, delegate(DependencyObject o, DependencyPropertyChangedEventArgs args)
            {
                if (o is not DishListController control)
                {
                    return;
                }

                DeliveryOrderStatus status = (DeliveryOrderStatus)args.NewValue;

                if (status == DeliveryOrderStatus.New)
                {
                    // TryFindResource returns null for a missing key, and the as cast gives null
                    // for a resource that is not a Brush, so Background can end up null.
                    control.Background = control.TryFindResource("WhiteColorBrush") as Brush;
                }

                // Any status other than New, Pending and Overdue leaves the background as it was.
                if (status == DeliveryOrderStatus.Pending)
                {
                    control.Background = control.TryFindResource("CardOrangeColorBrush") as Brush;
                }

                if (status == DeliveryOrderStatus.Overdue)
                {
                    control.Background = control.TryFindResource("CardRedColorBrush") as Brush;
                }

                // The control's OrderStatus already holds the new value when this callback runs,
                // so this reads the same status as the local variable.
                control.ArrowDownPath = control.OrderStatus == DeliveryOrderStatus.New
                    ? Path.Combine(IconsPath, "ArrowDownWithoutBorder.svg")
                    : Path.Combine(IconsPath, "ArrowDownWithinBorder.svg");

                control.ArrowUpPath = control.OrderStatus == DeliveryOrderStatus.New
                    ? Path.Combine(IconsPath, "ArrowUpWithoutBorder.svg")
                    : Path.Combine(IconsPath, "ArrowUpWithinBorder.svg");

                // The foreground is the same black brush for every status.
                control.Foreground = control.TryFindResource("BlackColorBrush") as Brush;
            }));

    public DeliveryOrderStatus OrderStatus
    {
        get => (DeliveryOrderStatus)GetValue(OrderStatusProperty);
        set => SetValue(OrderStatusProperty, value);
    }

    /// <summary>
    /// Sums the row heights of the given dishes: one row for a dish whose Modifications is null or
    /// empty, two rows otherwise, plus a fixed 4. Rows of 10 for dishes with none, some and none
    /// give 10 + 20 + 10 + 4 = 44, and an empty sequence gives 4.
    /// </summary>
    private static double GetHeight(IEnumerable<OrderDishDto> visibleElements, double heightRow)
    {
        double height = 0;

        foreach (OrderDishDto item in visibleElements)
        {
            if (string.IsNullOrEmpty(item.Modifications))
            {
                height += heightRow;
            }
            else
            {
                height += heightRow * 2;
            }
        }

        return height + 4;
    }
}
