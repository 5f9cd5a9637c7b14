/*
 * A Grid control that shows one idea field (icon, title, question, and either an answer or a set
 * of goals) and lets the user tap it to edit. All inputs arrive through bindable properties. A tap
 * copies their current values into an IdeaFieldItem and hands it to EditFieldCommand. The view
 * listens to its own PropertyChanged event, so when Answer or Goals changes it recolours MainFrame
 * from the category of the BCCreateIdeaViewModel in its BindingContext. It then adjusts truncation
 * and switches which labels are visible.
 */
using System;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.BoostTheChange.Model;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Brarovo.Solrivik.BoostTheChange.ViewModels;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BCIdeaFieldCreateView : Grid
    {
		public static readonly BindableProperty IconProperty = BindableProperty.Create(
			propertyName: nameof(Icon),
			returnType: typeof(string),
			declaringType: typeof(BCIdeaFieldCreateView),
			defaultValue: default(string),
			defaultBindingMode: BindingMode.OneWay);

		public string Icon
		{
			get => (string)GetValue(IconProperty);
			set => SetValue(IconProperty, value);
		}

		public static readonly BindableProperty TitleProperty = BindableProperty.Create(
			propertyName: nameof(Title),
			returnType: typeof(string),
			declaringType: typeof(BCIdeaFieldCreateView),
			defaultValue: default(string),
			defaultBindingMode: BindingMode.OneWay);

		public string Title
		{
			get => (string)GetValue(TitleProperty);
			set => SetValue(TitleProperty, value);
		}

		public static readonly BindableProperty QuestionProperty = BindableProperty.Create(
			propertyName: nameof(Question),
			returnType: typeof(string),
			declaringType: typeof(BCIdeaFieldCreateView),
			defaultValue: default(string),
			defaultBindingMode: BindingMode.OneWay);

		public string Question
		{
			get => (string)GetValue(QuestionProperty);
			set => SetValue(QuestionProperty, value);
		}

		public static readonly BindableProperty AnswerProperty = BindableProperty.Create(
			propertyName: nameof(Answer),
			returnType: typeof(string),
			declaringType: typeof(BCIdeaFieldCreateView),
			defaultValue: default(string),
			defaultBindingMode: BindingMode.OneWay);

		public string Answer
		{
			get => (string)GetValue(AnswerProperty);
			set => SetValue(AnswerProperty, value);
		}

		public static readonly BindableProperty GoalsProperty = BindableProperty.Create(
			propertyName: nameof(Goals),
			returnType: typeof(ObservableCollection<GoalItem>),
			declaringType: typeof(BCIdeaFieldCreateView),
			defaultValue: default(ObservableCollection<GoalItem>),
			defaultBindingMode: BindingMode.OneWay);

		public ObservableCollection<GoalItem> Goals
		{
			get => (ObservableCollection<GoalItem>)GetValue(GoalsProperty);
			set => SetValue(GoalsProperty, value);
		}

		/// <summary>
		/// Selects the layout branch in AnswerPropertyChanged: when true, the goals list takes the
		/// answer label's place.
		/// </summary>
		public static readonly BindableProperty IsGoalsFieldProperty = BindableProperty.Create(
			propertyName: nameof(IsGoalsField),
			returnType: typeof(bool),
			declaringType: typeof(BCIdeaFieldCreateView),
			defaultValue: null,
			defaultBindingMode: BindingMode.OneWay);

		public bool IsGoalsField
		{
			get => (bool)GetValue(IsGoalsFieldProperty);
			set => SetValue(IsGoalsFieldProperty, value);
		}

		/// <summary>
		/// When false, a non-blank answer is tail-truncated to a few lines; when true, the answer
		/// label's line settings are left as they are.
		/// </summary>
		public static readonly BindableProperty RequiredProperty = BindableProperty.Create(
			propertyName: nameof(Required),
			returnType: typeof(bool),
			declaringType: typeof(BCIdeaFieldCreateView),
			defaultValue: null,
			defaultBindingMode: BindingMode.OneWay);

		public bool Required
		{
			get => (bool)GetValue(RequiredProperty);
			set => SetValue(RequiredProperty, value);
		}

		/// <summary>
		/// Binds two-way, and on each tap receives a fresh IdeaFieldItem built from this view's
		/// current values.
		/// </summary>
		public static readonly BindableProperty EditFieldCommandProperty = BindableProperty.Create(
		   propertyName: nameof(EditFieldCommand),
		   returnType: typeof(ICommand),
		   declaringType: typeof(BCIdeaFieldCreateView),
		   defaultValue: default(ICommand),
		   defaultBindingMode: BindingMode.TwoWay);

		public ICommand EditFieldCommand
		{
			get => (ICommand)GetValue(EditFieldCommandProperty);
			set => SetValue(EditFieldCommandProperty, value);
		}

		public BCIdeaFieldCreateView()
		{
			InitializeComponent();
			// Subscribing to its own PropertyChanged makes the view react to every bindable
			// property set, including ones applied from XAML bindings; the handler filters down to
			// Answer and Goals.
			this.PropertyChanged += this.AnswerPropertyChanged;
		}

		private void OnFieldTapped(object sender, EventArgs e)
		{
			// A snapshot of the displayed values; Goals is not copied into it.
			var row = new IdeaFieldItem
			{
				Icon = Icon,
				Title = Title,
				Question = Question,
				Answer = Answer,
				Required = Required,
				IsGoalsField = IsGoalsField
			};

			// Without a bound command the tap does nothing.
			EditFieldCommand?.Execute(row);
		}

		void AnswerPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Answer" || e.PropertyName == "Goals")
			{
				// Colours come from MainObservation's selected category when one exists, otherwise
				// from ObservationSummary's.
				var bCCreateIdeaViewModel = (BindingContext as BCCreateIdeaViewModel);
				if (bCCreateIdeaViewModel.MainObservation != null)
				{
					// A field counts as unfilled when Answer is null or empty and no goal is
					// checked; a null Goals also counts as none, because a null count compared
					// with 0 is false. For example, Answer "" with 2 checked goals gives 2 > 0, so
					// the category colours are used.
					MainFrame.BorderColor = string.IsNullOrEmpty(Answer) && !(Goals?.Count(goal => goal.IsChecked) > 0) ? (Color)Application.Current.Resources["ColorWhiteBoostTheChange"] : Color.FromHex((BindingContext as BCCreateIdeaViewModel).MainObservation?.SelectedCategory?.Color);
					MainFrame.BackgroundColor = string.IsNullOrEmpty(Answer) && !(Goals?.Count(goal => goal.IsChecked) > 0) ? (Color)Application.Current.Resources["ColorBlackBoostTheChange"] : Color.FromHex((BindingContext as BCCreateIdeaViewModel).MainObservation?.SelectedCategory?.BackgroundColor);
				}
				else
				{
					MainFrame.BorderColor = string.IsNullOrEmpty(Answer) && !(Goals?.Count(goal => goal.IsChecked) > 0) ? (Color)Application.Current.Resources["ColorWhiteBoostTheChange"] : Color.FromHex((BindingContext as BCCreateIdeaViewModel).ObservationSummary?.SelectedCategory?.Color);
					MainFrame.BackgroundColor = string.IsNullOrEmpty(Answer) && !(Goals?.Count(goal => goal.IsChecked) > 0) ? (Color)Application.Current.Resources["ColorBlackBoostTheChange"] : Color.FromHex((BindingContext as BCCreateIdeaViewModel).ObservationSummary?.SelectedCategory?.BackgroundColor);
				}

				// A whitespace-only answer skips the truncation below, yet the frame above still
				// treats it as filled, because that check uses IsNullOrEmpty.
				if (!string.IsNullOrWhiteSpace(Answer))
				{
					if (!Required)
					{
						AnswerLabel.LineBreakMode = LineBreakMode.TailTruncation;
						// Fields titled with the time or risk text get 3 lines, and all others get
						// 2.
						AnswerLabel.MaxLines = Title.Equals(TextResources.bc_time) || Title.Equals(TextResources.bc_risk) ? 3 : 2;
					}
				}

				// For plain fields the question shows until an answer exists, and then the answer
				// label replaces it.
				if (!IsGoalsField)
				{
					QuestionLabel.IsVisible = string.IsNullOrEmpty(Answer);
					AnswerLabel.IsVisible = !QuestionLabel.IsVisible;
				}
				else
				{
					// For goal fields the list shows once at least one goal is checked, and the
					// question shows otherwise; AnswerLabel is not touched in this branch.
					GoalsStackLayout.IsVisible = Goals.Count(goal => goal.IsChecked) > 0;
					QuestionLabel.IsVisible = !GoalsStackLayout.IsVisible;
				}
			}
		}
	}
}
