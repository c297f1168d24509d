// Stand-in for the device's screen and touch: shows the current page (or popup, or alert) as numbered text lines and lets
// a person or a test type into, tap and go back, as on the device. Used by the host and by the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Platform {
	///<summary>The current page as text: its title and each visible label, entry, editor, picker, switch, button, toolbar item and list row, numbered.</summary>
	public class Screen {
		///<summary>One numbered line: its text and what a tap or typing does to it (null when it takes neither).</summary>
		private class Item {
			public string Text;
			public Action Tap;
			public Action<string> Type;
			///<summary>The element the line shows (a drag starts or drops on it or around it).</summary>
			public Element Element;
		}

		private readonly List<Item> _items=new List<Item>();
		private readonly StringBuilder _text=new StringBuilder();
		///<summary>An alert, action sheet or prompt that a page is waiting on (Xamarin.Forms sends them through MessagingCenter).</summary>
		private object _dialog;
		///<summary>The element being listed.</summary>
		private Element _element;
		///<summary>What is typed into the prompt that waits.</summary>
		private string _answer;

		public Screen() {
			MessagingCenter.Subscribe<Page,AlertArguments>(this,Page.AlertSignalName,(page,args) => Show(page,args));
			MessagingCenter.Subscribe<Page,ActionSheetArguments>(this,Page.ActionSheetSignalName,(page,args) => Show(page,args));
			MessagingCenter.Subscribe<Page,PromptArguments>(this,Page.PromptSignalName,(page,args) => Show(page,args));
		}

		///<summary>Shows the dialog of a page in the app that runs, as a device does: a page gone from it (popped, or of an app installed anew since)
		///shows none.</summary>
		private void Show(Page page,object dialog) {
			Element top=page;
			while(top.Parent!=null) {
				top=top.Parent;
			}
			if(top==Application.Current || Presenter.IsShown(page)) {
				_dialog=dialog;
			}
		}

		///<summary>Shows the current page again as text and numbers its lines.</summary>
		public string Render() {
			_items.Clear();
			_text.Clear();
			foreach(string toast in DeviceServices.Toasts) {
				Line($"(toast: {toast})");
			}
			DeviceServices.Toasts.Clear();
			switch(_dialog) {
				case AlertArguments alert:
					Line($"ALERT {alert.Title}: {alert.Message}");
					if(alert.Accept!=null) {
						Add($"[{alert.Accept}]",() => Answer(() => alert.SetResult(true)));
					}
					Add($"[{alert.Cancel}]",() => Answer(() => alert.SetResult(false)));
					return _text.ToString();
				case ActionSheetArguments sheet:
					Line($"ACTIONS {sheet.Title}");
					foreach(string button in new[] { sheet.Destruction }.Concat(sheet.Buttons??new string[0]).Append(sheet.Cancel).Where(x => x!=null)) {
						Add($"[{button}]",() => Answer(() => sheet.SetResult(button)));
					}
					return _text.ToString();
				case PromptArguments prompt:
					Line($"PROMPT {prompt.Title}: {prompt.Message}");
					//What is typed stays until the prompt is answered (the screen is shown again after each command).
					_answer=_answer??prompt.InitialValue;
					Add($"[entry] {prompt.Placeholder}: {_answer}",null,text => _answer=text);
					Add($"[{prompt.Accept}]",() => Answer(() => prompt.SetResult(_answer)));
					Add($"[{prompt.Cancel}]",() => Answer(() => prompt.SetResult(null)));
					return _text.ToString();
			}
			Page page=Presenter.CurrentPage;
			if(page==null) {
				return "(no page)\n";
			}
			Line($"== {page.Title??page.GetType().Name} ==");
			//The menu button of a page with a slide-out menu.
			FlyoutPage flyoutPage=(page.Parent as FlyoutPage)??(page.Parent?.Parent as FlyoutPage);
			if(flyoutPage!=null && Presenter.Popups().Count()==0) {
				Add(flyoutPage.IsPresented ? "[menu] close" : "[menu]",() => flyoutPage.IsPresented=!flyoutPage.IsPresented);
			}
			//The tab bar of a page in tabs (on the device it stays on the screen under the page).
			TabbedPage tabbedPage=(page.Parent as TabbedPage)??(page.Parent?.Parent as TabbedPage);
			if(tabbedPage!=null && Presenter.Popups().Count()==0) {
				foreach(Page tab in tabbedPage.Children.ToList()) {
					Add($"[tab{(tab==tabbedPage.CurrentPage ? " x" : "")}] {tab.Title??(tab as NavigationPage)?.RootPage.Title}",() => tabbedPage.CurrentPage=tab);
				}
			}
			foreach(ToolbarItem toolbarItem in page.ToolbarItems.Where(x => x.IsEnabled)) {
				Add($"[toolbar] {toolbarItem.Text}",() => ((IMenuItemController)toolbarItem).Activate());
			}
			Walk(page,false);
			//What the page puts in its navigation bar (listed last, so that the page's own lines keep their numbers).
			View titleView=NavigationPage.GetTitleView(page);
			if(titleView!=null) {
				Walk(titleView,false);
			}
			return _text.ToString();
		}

		private void Answer(Action answer) {
			_dialog=null;
			answer();
			_answer=null;
		}

		private void Line(string text) {
			_text.AppendLine(text);
		}

		private void Add(string text,Action tap,Action<string> type=null) {
			_items.Add(new Item { Text=text,Tap=tap,Type=type,Element=_element });
			_text.AppendLine($"{_items.Count,3}. {text}");
		}

		///<summary>Lists the element and what it holds, skipping what is not visible. In a list row the labels are on the row's own line.</summary>
		private void Walk(Element element,bool inRow) {
			if(element is VisualElement visual && !visual.IsVisible) {
				return;
			}
			_element=element;
			switch(element) {
				case Label label:
					string text=label.FormattedText?.ToString()??label.Text;
					if(!inRow && !string.IsNullOrWhiteSpace(text)) {
						//A tap on a label reaches its span that takes taps (a link in its text), else the nearest view around it that takes taps (a
						//tappable row), as on the device.
						var tapGesture=label.FormattedText?.Spans.SelectMany(x => x.GestureRecognizers.OfType<TapGestureRecognizer>()).FirstOrDefault();
						View tapped=tapGesture==null ? Around<TapGestureRecognizer>(label) : label;
						tapGesture??=tapped?.GestureRecognizers.OfType<TapGestureRecognizer>().First();
						Add(text,tapGesture==null ? null : () => tapGesture.SendTapped(tapped));
					}
					//A blank label alone in a view that takes taps (an empty time slot of the appointments): by that view, which a tap or drop reaches.
					else if(!inRow && label.Parent is View blank && blank.GestureRecognizers.OfType<TapGestureRecognizer>().Any() && Texts(blank).All(string.IsNullOrWhiteSpace)) {
						Add($"[{blank.GetType().Name}]",() => blank.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(blank));
					}
					return;
				//An icon alone in a view that takes taps (an icon-only item of a title bar): by its image's name, as that view.
				case Image icon when !inRow && Around<TapGestureRecognizer>(icon) is View around && around!=icon && Texts(around).All(string.IsNullOrWhiteSpace):
					Add($"[{around.GetType().Name}] {Describe(icon.Source)}",() => around.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(around));
					return;
				//A picture from bytes (a patient's photo), which no tap reaches: by what it shows.
				case Image picture when !inRow && !picture.GestureRecognizers.Any() && picture.Source is StreamImageSource pictureSource && ReadName(pictureSource.Stream)==null:
					Add($"[image] {Describe(picture.Source)}",null);
					return;
				case Entry entry:
					Add($"[entry{(entry.IsPassword ? " password" : "")}] {entry.Placeholder}: {(entry.IsPassword ? new string('*',entry.Text?.Length??0) : entry.Text)}",
						() => entry.SendCompleted(),text => entry.Text=text);
					return;
				case SearchBar searchBar:
					Add($"[search] {searchBar.Placeholder}: {searchBar.Text}",() => searchBar.OnSearchButtonPressed(),text => searchBar.Text=text);
					return;
				case Editor editor:
					Add($"[editor] {editor.Placeholder}: {editor.Text}",null,text => editor.Text=text);
					return;
				case Picker picker:
					IList<string> names=picker.ItemsSource?.Cast<object>().Select(x => picker.ItemDisplayBinding==null ? x?.ToString() : Display(picker,x)).ToList()??picker.Items;
					//A disabled picker does not open: it takes no typing.
					Add($"[picker{(picker.IsEnabled ? "" : " disabled")}] {picker.Title}: {(picker.SelectedIndex>=0 && picker.SelectedIndex<names.Count ? names[picker.SelectedIndex] : "")} ({string.Join(" | ",names)})",
						null,picker.IsEnabled ? text => picker.SelectedIndex=names.IndexOf(text) : null);
					return;
				case DatePicker datePicker:
					Add($"[date] {datePicker.Date:d}",null,text => datePicker.Date=DateTime.Parse(text));
					return;
				case WebView webView://a web page or document by its file's name
					Add($"[web] {System.IO.Path.GetFileName((webView.Source as UrlWebViewSource)?.Url)}",null);
					return;
				case TimePicker timePicker:
					Add($"[time] {timePicker.Time}",null,text => timePicker.Time=TimeSpan.Parse(text));
					return;
				case Switch toggle:
					Add($"[switch] {(toggle.IsToggled ? "on" : "off")}",() => toggle.IsToggled=!toggle.IsToggled);
					return;
				case CheckBox checkBox:
					Add($"[checkbox] {(checkBox.IsChecked ? "x" : " ")}",() => checkBox.IsChecked=!checkBox.IsChecked);
					return;
				case SignaturePad.Forms.SignaturePadView signaturePad:
					//A tap signs: one stroke across the pad, as a finger draws it.
					Add($"[signature] {(signaturePad.IsBlank ? "blank" : "signed")}",() => signaturePad.AddStroke(new[] { new Point(10,40),new Point(60,10),new Point(110,40) }));
					return;
				case RadioButton radioButton:
					Add($"[radio {(radioButton.IsChecked ? "x" : " ")}] {radioButton.Content}",() => radioButton.IsChecked=true);
					return;
				case Button button:
					Add($"[button{(button.IsEnabled ? "" : " disabled")}] {button.Text}",() => ((IButtonController)button).SendClicked());
					return;
				case ImageButton imageButton:
					Add($"[image button] {Describe(imageButton.Source)}",() => ((IButtonController)imageButton).SendClicked());
					return;
				case ListView listView:
					var templatedItems=((ITemplatedItemsView<Cell>)listView).TemplatedItems;
					var rows=listView.IsGroupingEnabled
						? templatedItems.Cast<object>().SelectMany((group,g) => templatedItems.GetGroup(g).Select((cell,i) => (g,i,cell)))
						: templatedItems.Select((cell,i) => (g:0,i,cell));
					foreach(var (g,i,cell) in rows.ToList()) {
						Row(cell,() => listView.NotifyRowTapped(g,i,cell));
					}
					return;
				case ItemsView itemsView:
					foreach(object item in itemsView.ItemsSource?.Cast<object>().ToList()??new List<object>()) {
						DataTemplate template=itemsView.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item,itemsView) : itemsView.ItemTemplate;
						var view=template?.CreateContent() as View??new Label { Text=item?.ToString() };
						view.BindingContext=item;
						view.Parent=itemsView;
						Row(view,itemsView is SelectableItemsView selectable && selectable.SelectionMode!=SelectionMode.None ? () => selectable.SelectedItem=item : null);
					}
					return;
				case SwipeView swipeView:
					foreach(MenuItem swipeItem in swipeView.LeftItems.Concat(swipeView.RightItems).OfType<MenuItem>()) {
						Add($"[swipe] {swipeItem.Text}",() => ((IMenuItemController)swipeItem).Activate());
					}
					break;
				case View view when !inRow && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any() && !(view is Layout):
					var viewTap=view.GestureRecognizers.OfType<TapGestureRecognizer>().First();
					Add($"[{view.GetType().Name}]{(view is Image image ? " "+Describe(image.Source) : "")}",() => viewTap.SendTapped(view));
					break;
			}
			foreach(Element child in ((IElementController)element).LogicalChildren.ToList()) {
				Walk(child,inRow);
			}
		}

		///<summary>The nearest view, the view itself or one around it, that has a recognizer of the kind (that takes taps, drags or drops), or null.</summary>
		private static View Around<T>(View view) where T : GestureRecognizer {
			while(view!=null && !view.GestureRecognizers.OfType<T>().Any()) {
				view=view.Parent as View;
			}
			return view;
		}

		///<summary>The texts of the visible labels and text cells in the element, in their order (empty ones too).</summary>
		private static IEnumerable<string> Texts(Element element) {
			switch(element) {
				case VisualElement visual when !visual.IsVisible: return new string[0];
				case ViewCell viewCell: return Texts(viewCell.View);
			}
			IEnumerable<string> texts=element is Label label ? new[] { label.FormattedText?.ToString()??label.Text }
				: element is TextCell textCell ? new[] { textCell.Text,textCell.Detail } : new string[0];
			return texts.Concat(((IElementController)element).LogicalChildren.SelectMany(Texts));
		}

		///<summary>An image by the name of its file or resource (for example arrow_left_solid.svg; an embedded resource's stream by the name that it reads);
		///a picture from bytes, which has none, by its size (for example picture 4x4).</summary>
		private static string Describe(ImageSource source) {
			string name=(source as FFImageLoading.Svg.Forms.SvgImageSource)?.Resource??(source as FileImageSource)?.File??ReadName((source as StreamImageSource)?.Stream);
			return name!=null ? string.Join(".",name.Split('.').TakeLast(2)) : source is StreamImageSource picture ? DescribePicture(picture) : source?.ToString();
		}

		///<summary>A picture from bytes by its size as its stream reads (from its start; the stream's position is put back for the next reader).</summary>
		private static string DescribePicture(StreamImageSource source) {
			System.IO.Stream stream=source.Stream(System.Threading.CancellationToken.None).Result;
			long position=stream.Position;
			stream.Position=0;
			var bytes=new System.IO.MemoryStream();
			stream.CopyTo(bytes);
			stream.Position=position;
			SkiaSharp.SKImageInfo info=SkiaSharp.SKBitmap.DecodeBounds(bytes.ToArray());
			return $"picture {info.Width}x{info.Height}";
		}

		///<summary>The name that a stream's reader holds (the resource it opens), through the readers it wraps; null for none.</summary>
		private static string ReadName(Delegate reader) {
			var fields=reader?.Target?.GetType().GetFields().Select(x => x.GetValue(reader.Target)).ToList();
			return fields?.OfType<string>().FirstOrDefault()??fields?.OfType<Delegate>().Select(ReadName).FirstOrDefault(x => x!=null);
		}

		private static string Display(Picker picker,object item) {
			var label=new Label { BindingContext=item };
			//A binding serves one target: each item's label gets its own of the same path.
			BindingBase binding=picker.ItemDisplayBinding is Binding given ? new Binding(given.Path,given.Mode,given.Converter,given.ConverterParameter,given.StringFormat) : picker.ItemDisplayBinding;
			label.SetBinding(Label.TextProperty,binding);
			return label.Text;
		}

		///<summary>A list row: the texts of its labels on one line (a tap selects it), then what else it holds.</summary>
		private void Row(Element row,Action tap) {
			List<string> texts=Texts(row).ToList();
			//A row whose content takes taps itself (a tappable grid in the cell) gets them, as on the device.
			View tapped=Tappable(row is ViewCell viewCell ? viewCell.View : row);
			if(tapped!=null) {
				tap=() => tapped.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(tapped);
			}
			_element=row;
			Add($"[row] {string.Join(" | ",texts.Where(x => !string.IsNullOrWhiteSpace(x)))}",tap);
			Walk(row is ViewCell cell ? cell.View : row,true);
		}

		///<summary>The first visible view in the element (or the element) that takes taps, or null.</summary>
		private static View Tappable(Element element) {
			if(element is VisualElement visual && !visual.IsVisible) {
				return null;
			}
			if(element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any()) {
				return view;
			}
			return ((IElementController)element).LogicalChildren.Select(Tappable).FirstOrDefault(x => x!=null);
		}

		///<summary>Taps line n (1-based). False when it takes no tap.</summary>
		public bool Tap(int n) {
			Action tap=n>=1 && n<=_items.Count ? _items[n-1].Tap : null;
			tap?.Invoke();
			return tap!=null;
		}

		///<summary>Drags line n onto the line that target names (its number or a text it holds) by Xamarin.Forms' own path, as a finger on the device: the drag starts on
		///n's view (or the nearest around it that can be dragged); the target is found on the screen as it shows during the drag (drop targets may show only then), and
		///its view (or the nearest around it that takes drops) gets the drag over it and the drop; then the drag ends. False when n can't be dragged or the target takes no drop.</summary>
		public bool Drag(int n,string target) {
			var drag=Recognizer<DragGestureRecognizer>(n,out View source);
			DragStartingEventArgs starting=drag?.SendDragStarting(source);
			if(starting==null || starting.Cancel) {
				return false;
			}
			MainLoop.Pump();
			Render();
			var drop=Recognizer<DropGestureRecognizer>(int.TryParse(target,out int m) ? m : Find(target),out View _);
			var over=new DragEventArgs(starting.Data);
			drop?.SendDragOver(over);
			bool dropped=drop!=null && over.AcceptedOperation!=DataPackageOperation.None;
			if(dropped) {
				MainLoop.Run(drop.SendDrop(new DropEventArgs(starting.Data.View)));
			}
			drag.SendDropCompleted(new DropCompletedEventArgs());
			return dropped;
		}

		///<summary>The recognizer of the kind on line n's element or the nearest view around it that has one, or null.</summary>
		private T Recognizer<T>(int n,out View view) where T : GestureRecognizer {
			view=Around<T>((n>=1 && n<=_items.Count ? _items[n-1].Element : null) as View);
			return view?.GestureRecognizers.OfType<T>().First();
		}

		///<summary>Types the text into line n. False when it takes no typing.</summary>
		public bool Type(int n,string text) {
			Action<string> type=n>=1 && n<=_items.Count ? _items[n-1].Type : null;
			type?.Invoke(text);
			return type!=null;
		}

		///<summary>The number of the first line that holds the text, or 0.</summary>
		public int Find(string text) {
			return _items.FindIndex(x => x.Text.Contains(text))+1;
		}

		///<summary>The device's back button: answers a dialog with cancel, else goes to the top popup, modal page or MainPage.</summary>
		public void Back() {
			switch(_dialog) {
				case AlertArguments alert: Answer(() => alert.SetResult(false)); return;
				case ActionSheetArguments sheet: Answer(() => sheet.SetResult(sheet.Cancel)); return;
				case PromptArguments prompt: Answer(() => prompt.SetResult(null)); return;
			}
			Page main=Application.Current?.MainPage;
			Page top=Presenter.Popups().LastOrDefault()??main?.Navigation.ModalStack.LastOrDefault();
			if(top!=null) {
				if(!top.SendBackButtonPressed()) {
					if(Presenter.Popups().Contains(top)) {
						Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
					}
					else {
						main.Navigation.PopModalAsync();
					}
				}
				return;
			}
			main?.SendBackButtonPressed();
		}
	}
}
