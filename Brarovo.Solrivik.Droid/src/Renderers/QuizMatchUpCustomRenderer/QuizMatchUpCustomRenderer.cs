/*
 * Renders a QuizMatchUpView on Android by building a QuizMatchUpAndroidView from the element's
 * options and answers and installing it as the native control. OnElementChanged subscribes to the
 * element's property changes and calls the handler once to build the first view. Later option or
 * answer changes rebuild the view, and color changes refresh the existing one.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.Droid.Renderers;
using Brarovo.Solrivik.Droid.Renderers.QuizMatchUpCustomRenderer;
using Brarovo.Solrivik.Model;
using System;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using View = Android.Views.View;

namespace Brarovo.Solrivik.Droid.Renderers.QuizMatchUpCustomRenderer
{
    public class QuizMatchUpCustomRenderer : ViewRenderer<ContentView, View>
    {
        Context _context;
        QuizMatchUpAndroidView _quizMatchUpAndroidView;

        public QuizMatchUpCustomRenderer(Context context) : base(context)
        {
            _context = context;
        }

        protected override void OnElementChanged(ElementChangedEventArgs<ContentView> e)
        {
            base.OnElementChanged(e);

            
            // Other ContentView types get neither a subscription nor a native control.
            if (e.NewElement is QuizMatchUpView)
            {
                e.NewElement.PropertyChanged += QuizMatchView_PropertyChanged;               
                // Simulates an options change, so the initial view is built at once when options
                // and answers are already set.
                QuizMatchView_PropertyChanged(e.NewElement, new PropertyChangedEventArgs(QuizMatchUpView.QuizMatchOptionsProperty.PropertyName));
            }
        }

        private void QuizMatchView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Color changes redraw the current view instead of rebuilding it; before any view
            // exists they are ignored.
            if (e.PropertyName.Equals(QuizMatchUpView.TextColorOptionCellProperty.PropertyName)
                || e.PropertyName.Equals(QuizMatchUpView.BorderColorOptionCellProperty.PropertyName))
            {
                if (_quizMatchUpAndroidView != null)
                {
                    _quizMatchUpAndroidView.ChangeSeparatorColor();
                    _quizMatchUpAndroidView.RefreshOptions();
                    _quizMatchUpAndroidView.RefreshAnswers();
                }
            }


            if (e.PropertyName.Equals(QuizMatchUpView.QuizMatchAnswersProperty.PropertyName)
                || e.PropertyName.Equals(QuizMatchUpView.QuizMatchOptionsProperty.PropertyName))
            {
                var quizMatchView = Element as QuizMatchUpView;

                if (quizMatchView != null)
                {
                    // Both lists are required; if either is null the previous view stays. ToList
                    // passes snapshots, so later edits to the collections show only after another
                    // property change.
                    if(quizMatchView.QuizMatchOptions != null 
                        && quizMatchView.QuizMatchAnswers != null)
                    {
                        _quizMatchUpAndroidView = new QuizMatchUpAndroidView(_context, quizMatchView, quizMatchView.QuizMatchOptions.ToList(), quizMatchView.QuizMatchAnswers.ToList());
                        // Each rebuild creates a new view and hooks its QuizEnded event to run the
                        // element's QuizEndedCommand with a null parameter.
                        _quizMatchUpAndroidView.QuizEnded += (o, s) =>
                        {
                            quizMatchView.QuizEndedCommand?.Execute(null);
                        };
                        // Replaces the current native control with the newly built view.
                        SetNativeControl(_quizMatchUpAndroidView);
                    }                      
                }
            }
        }
    }
}
