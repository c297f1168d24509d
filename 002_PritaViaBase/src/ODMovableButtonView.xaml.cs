/*
 * Lets the user drag an object onto a square grid of transparent drop frames, then places it
 * inside an AbsoluteLayout at fractional coordinates. The constructor builds the grid once, using
 * the value PrecisionsPoints has at that moment. Each frame sends its column and row to
 * MoveButtonCommand. The command scales them to the 0..1 range, can snap the result to an edge,
 * stores it, and calls RefreshObjectLocation to apply it to _movableObject. The drag handlers
 * record the starting location and switch overlay input transparency off while a drag is in
 * progress.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PritaVia.Base;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ODMovableButtonView : ContentViewBase
{

  //
  //  PUBLIC PROPERTIES
  //

  public static BindableProperty PrecisionPointsProperty =
                BindableProperty.Create(nameof(PrecisionsPoints), typeof(int),
                    typeof(ODMovableButtonView), 20);
  /// <summary>
  /// Number of grid cells per side; the default of 20 gives 400 drop frames. Scaling divides by
  /// PrecisionsPoints - 1, so the value must be at least 2.
  /// </summary>
  public int PrecisionsPoints
  {
    get { return (int)GetValue(PrecisionPointsProperty); }
    set { SetValue(PrecisionPointsProperty, value); }
  }

  public static BindableProperty MovableObjectProperty =
      BindableProperty.Create(nameof(MovableObject), typeof(View),
          typeof(ODMovableButtonView));
  public View MovableObject
  {
    get { return (View)GetValue(MovableObjectProperty); }
    set { SetValue(MovableObjectProperty, value); }
  }

  public static BindableProperty MovableObjectCommandProperty =
      BindableProperty.Create(nameof(MovableObjectCommand), typeof(IAsyncCommand),
          typeof(ODMovableButtonView));
  public IAsyncCommand MovableObjectCommand
  {
    get { return (IAsyncCommand)GetValue(MovableObjectCommandProperty); }
    set { SetValue(MovableObjectCommandProperty, value); }
  }

  public static BindableProperty BodyProperty =
      BindableProperty.Create(nameof(Body), typeof(View), typeof(ODMovableButtonView));
  public View Body
  {
    get { return (View)GetValue(BodyProperty); }
    set { SetValue(BodyProperty, value); }
  }

  public static BindableProperty EnableMovableObjectOverlayProperty =
      BindableProperty.Create(nameof(EnableMovableObjectOverlay), typeof(bool),
          typeof(ODMovableButtonView), false, BindingMode.TwoWay);
  public bool EnableMovableObjectOverlay
  {
    get { return (bool)GetValue(EnableMovableObjectOverlayProperty); }
    set { SetValue(EnableMovableObjectOverlayProperty, value); }
  }

  public static BindableProperty MovableObjectOverlayInputTransparencyProperty =
      BindableProperty.Create(
          nameof(MovableObjectOverlayInputTransparency),
          typeof(bool), typeof(ODMovableButtonView), true, BindingMode.OneWay);
  public bool MovableObjectOverlayInputTransparency
  {
    get { return (bool)GetValue(MovableObjectOverlayInputTransparencyProperty); }
    set { SetValue(MovableObjectOverlayInputTransparencyProperty, value); }
  }

  public static BindableProperty MovableObjectOverlaySnapProperty =
      BindableProperty.Create(nameof(MovableObjectOverlaySnap), typeof(bool),
          typeof(ODMovableButtonView), false);
  public bool MovableObjectOverlaySnap
  {
    get { return (bool)GetValue(MovableObjectOverlaySnapProperty); }
    set { SetValue(MovableObjectOverlaySnapProperty, value); }
  }

  public static BindableProperty MovableObjectLocationProperty =
      BindableProperty.Create(nameof(MovableObjectLocation), typeof(Point),
          typeof(ODMovableButtonView), new Point(1, 1));
  /// <summary>
  /// Fractional location of the object; RefreshObjectLocation resets any coordinate above 1 back to
  /// (1,1).
  /// </summary>
  public Point MovableObjectLocation
  {
    get { return (Point)GetValue(MovableObjectLocationProperty); }
    set { SetValue(MovableObjectLocationProperty, value); }
  }
  /// <summary>
  /// When true, the location is read from and written to PersistentProperties instead of only
  /// MovableObjectLocation.
  /// </summary>
  public bool IsPatientView = false;



  // 
  //  INITIALIZATION
  //

  public Point objectOrigin = new Point();

  public ODMovableButtonView()
  {
    InitializeComponent();

    // Setup Grid
    SetupGrid();

    // Setup object location
    RefreshObjectLocation();
  }

  /// <summary>
  /// Each frame fills cell (column i, row j) and passes Point(i, j) as its drop parameter, so X is
  /// the column and Y is the row. Every read of MoveButtonCommand creates a new Command, so each
  /// recognizer holds its own instance.
  /// </summary>
  private void SetupGrid()
  {
    for (int i = 0; i < PrecisionsPoints; i++)
    {
      for (int j = 0; j < PrecisionsPoints; j++)
      {
        var dropRecognizer = new DropGestureRecognizer();
        dropRecognizer.AllowDrop = true;
        dropRecognizer.DropCommand = MoveButtonCommand;
        dropRecognizer.DropCommandParameter = new Point(i, j);

        Frame dropFrame = new Frame();
        dropFrame.HorizontalOptions = LayoutOptions.FillAndExpand;
        dropFrame.VerticalOptions = LayoutOptions.FillAndExpand;
        dropFrame.GestureRecognizers.Add(dropRecognizer);
        dropFrame.BackgroundColor = Color.Transparent;

        _screenGrid.Children.Add(dropFrame, i, j);
      }
    }
  }

  //
  //  DRAG RECOGNIZER EVENT HANDLERS
  //

  private void DragGestureRecognizer_DragStarting(object sender, DragStartingEventArgs e)
  {
    // MoveButtonCommand compares each drop against this saved location and ignores the drop if the
    // distance is zero.
    objectOrigin = PersistentProperties.MovableButtonLocation;
    // Stays false for the whole drag and is set back to true in DropCompleted.
    MovableObjectOverlayInputTransparency = false;
  }

  private void DragGestureRecognizer_DropCompleted(object sender, DropCompletedEventArgs e)
  {
    MovableObjectOverlayInputTransparency = true;
  }

  //
  //  FUNCTIONS
  //

  public void RefreshObjectLocation()
  {
    // Point is a struct, so this local copy can be changed without touching the bindable property.
    var loaction = MovableObjectLocation;
    if (IsPatientView)
    {
      loaction = PersistentProperties.MovableButtonLocation;
    }

    // If either coordinate is above 1, both are reset; for example (1.2, 0.3) becomes (1,1). The
    // reset value is persisted even when IsPatientView is false.
    if (loaction.X > 1 || loaction.Y > 1)
    {
      loaction.X = 1;
      loaction.Y = 1;
      PersistentProperties.MovableButtonLocation = loaction;
    }

    // The clamp above has already been persisted even when this early return skips the layout.
    if (_movableObject == null) return;

    // A width and height of -1 ask AbsoluteLayout to size the object automatically.
    AbsoluteLayout.SetLayoutBounds(_movableObject,
        new Rectangle(loaction.X, loaction.Y, -1, -1));
  }

  /// <summary>
  /// The origin works out to 0.5 on both axes for any grid size. The vector's Y is flipped because
  /// screen Y grows downward. For example, target (0.9, 0.6) gives the vector (0.4, -0.1) and an
  /// angle of about -0.245 rad, so it snaps right to (1, 0.6). The centre (0.5, 0.5) gives an angle
  /// of 0 and also snaps right.
  /// </summary>
  private Point CalculateObjectDestination(Point target)
  {
    // Define the origin point
    Point origin = new Point((PrecisionsPoints - 1) / 2d / (PrecisionsPoints - 1),
        (PrecisionsPoints - 1) / 2d / (PrecisionsPoints - 1));

    // Calculate the vector from origin to target
    var vector = new Point(target.X - origin.X, origin.Y - target.Y);

    // Calculate the angle in radians between the vector and the x-axis
    var angle = Math.Atan2(vector.Y, vector.X);

    // Determine the closest side based on the angle
    Point destination = new Point(target.X, target.Y); // Initialize destination

    if (angle < Math.PI / 4 && angle >= -Math.PI / 4)
    {
      // Snap to right side
      destination.X = 1;
    }
    else if (angle > Math.PI / 4 && angle <= 3 * Math.PI / 4)
    {
      // Snap to top side
      destination.Y = 0;
    }
    else if (angle > 3 * Math.PI / 4 || angle <= -3 * Math.PI / 4)
    {
      // Snap to left side
      destination.X = 0;
    }
    else if (angle > -3 * Math.PI / 4 && angle <= -Math.PI / 4)
    {
      // Snap to bottom side
      destination.Y = 1;
    }
    else
    {
      // Only reached when the angle is exactly π/4, for example target (0.75, 0.25), because every
      // branch above excludes that value.
      return target;
    }

    return destination;
  }

  //
  //  COMMANDS
  //


  public Command<Point> MoveButtonCommand => new Command<Point>(async (point) =>
  {
    // Dropping at the recorded origin leaves the location unchanged.
    if (point.Distance(objectOrigin) == 0) return;

    var (x, y) = point;
    // Turns grid indices into fractions; for example, column 10 of 20 becomes 10/19 ≈ 0.526, and
    // index 19 becomes 1.
    x /= (PrecisionsPoints - 1);
    y /= (PrecisionsPoints - 1);

    Point target = new Point(x, y);
    if (MovableObjectOverlaySnap)
    {
      target = CalculateObjectDestination(target);
    }


    // The value must be persisted before RefreshObjectLocation runs, because in patient view that
    // method reads PersistentProperties rather than the property set below.
    if (IsPatientView)
    {
      PersistentProperties.MovableButtonLocation = target;
    }
    MovableObjectLocation = target;
    RefreshObjectLocation();
  });
}
