/*
 * Shows a bindable list of floating button data and reacts when something is dragged over or
 * dropped on its buttons. Each drag handler gets the hovered Frame from the recognizer's
 * DragOverCommandParameter and its FloatingButtonData from the frame's binding context. It acts
 * only when that data has an ObjectDropCommand. Dragging over a frame grows it and sets its hover
 * color, while leaving or dropping shrinks it back and turns it white. A drop also hands the
 * "DragDropAppointment" payload, if present, to the command. Animations and the command are
 * started fire-and-forget, so the handlers return at once.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Collections.ObjectModel;

namespace PritaVia.Base
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ODMultiFloatingButtonView : ContentViewBase
    {
        public ObservableCollection<FloatingButtonData> ViewData
        {
            get { return (ObservableCollection<FloatingButtonData>)GetValue(ViewDataProperty); }
            set { SetValue(ViewDataProperty, value); }
        }

        /// <summary>
        /// defaultValueCreator builds a new collection for each view, whereas a plain default value
        /// would be one instance shared by every view.
        /// </summary>
        public static BindableProperty ViewDataProperty = BindableProperty.Create
            (
            "ViewData",
            typeof(ObservableCollection<FloatingButtonData>),
            typeof(ObservableCollection<FloatingButtonData>),
            null,
            defaultValueCreator: bindable => new ObservableCollection<FloatingButtonData>()
            );

        public ODMultiFloatingButtonView()
        {
            InitializeComponent();

            // The default collection from ViewDataProperty is created per view, so clearing it here
            // empties only this view's items.
            if (ViewData != null)
                ViewData.Clear();
        }

        /// <summary>
        /// The frame scales to 4 times its size over 250 ms, and the hover color is applied only
        /// after that animation finishes.
        /// </summary>
        void DropGestureRecognizer_DragOver(object sender, DragEventArgs e)
        {
            if (sender is DropGestureRecognizer recognizer
                && recognizer.DragOverCommandParameter is Frame frame
                && frame.BindingContext is FloatingButtonData viewData
                && viewData.ObjectDropCommand != null)
            {
                TaskEx.FireAndForget(async () =>
                {
                    await frame.ScaleTo(4, 250);

                    frame.BackgroundColor = viewData.HoverColor;
                });
            }
        }

        void DropGestureRecognizer_DragLeave(object sender, DragEventArgs e)
        {
            if (sender is DropGestureRecognizer recognizer
                && recognizer.DragOverCommandParameter is Frame frame
                && frame.BindingContext is FloatingButtonData viewData
                && viewData.ObjectDropCommand != null)
            {
                TaskEx.FireAndForget(async () =>
                {
                    await frame.ScaleTo(1, 250);

                    frame.BackgroundColor = Color.White;
                });
            }
        }

        /// <summary>
        /// The drop command is started without waiting for the shrink animation, so it may run
        /// while the frame is still animating.
        /// </summary>
        void DropGestureRecognizer_Drop(object sender, DropEventArgs e)
        {
            if (sender is DropGestureRecognizer recognizer
                && recognizer.DragOverCommandParameter is Frame frame
                && frame.BindingContext is FloatingButtonData viewData
                && viewData.ObjectDropCommand != null)
            {
                TaskEx.FireAndForget(async () =>
                {
                    await frame.ScaleTo(1, 250);

                    frame.BackgroundColor = Color.White;
                });

                // The button took the drop: Xamarin.Forms must not put the dragged view's text or image into the button's image.
                e.Handled = true;
                // Without this property key, the drop only resets the frame's look and no command
                // runs.
                if (e.Data.Properties.TryGetValue("DragDropAppointment", out object bindable))
                {
                    TaskEx.FireAndForget(async () =>
                    {
                        await viewData.ObjectDropCommand?.ExecuteAsync(bindable);
                    });
                }
            }
        }
    }
}
