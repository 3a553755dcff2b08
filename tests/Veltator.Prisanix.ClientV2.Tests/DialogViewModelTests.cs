/*
 * Drives DateIntervalDialogViewModel and NumberInputAndroidDialogViewModel directly, with no
 * dialog service and no page. Each test opens a view model with a "Parameter" entry in
 * DialogParameters. It then acts through the view model's commands, or by publishing
 * WindowsKeyDownEvent on the shared event aggregator, and reads what RequestClose handed back. The
 * container has to be set on ContainerLocator before any view model is built. xUnit builds a new
 * instance for each test, so the recorded result and the close count start empty every time.
 */
using System;
using Prism.DryIoc;
using Prism.Events;
using Prism.Ioc;
using Prism.Services.Dialogs;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Events;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.UI.Dialogs.Reports;
using Veltator.Prisanix.ClientV2.UI.Dialogs.Terminal;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    /// <summary>
    /// The dialog view-model bases through the date interval dialog: what the dialog hands back
    /// when it closes, and when validation keeps it open.
    /// </summary>
    public class DialogViewModelTests
    {
        /// <summary>
        /// This is the instance the view models resolve from the container, so a key published on
        /// it reaches their handlers.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// The parameters of the latest RequestClose; a close without "Parameter" means the dialog
        /// was cancelled.
        /// </summary>
        private IDialogParameters _result;
        /// <summary>
        /// Counts every close within one test, across all the view models it opens, so later
        /// assertions compare against running totals.
        /// </summary>
        private int _closeCount;

        public DialogViewModelTests()
        {
            // As the application sets it up: the view models take their services from the container.
            var container = new DryIocContainerExtension();
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            ContainerLocator.SetContainerExtension(() => container);
            _eventAggregator = container.Resolve<IEventAggregator>();
        }

        private DateIntervalDialogViewModel Open(DateTime start, DateTime end)
        {
            // The interval starts as NotSelected with the given dates, and the handler below
            // records each close.
            var viewModel = new DateIntervalDialogViewModel();
            viewModel.RequestClose += parameters => { _result = parameters; _closeCount++; };
            viewModel.OnDialogOpened(new DialogParameters
            {
                { "Parameter", new DateInterval { Selection = DateIntervalSelection.NotSelected, StartDate = start, EndDate = end } }
            });
            // The dialog service makes a shown dialog active, so it hears the keys.
            viewModel.IsActive = true;
            return viewModel;
        }

        [Fact]
        public void ValidIntervalClosesWithTheEditedParameter()
        {
            var viewModel = Open(new DateTime(2024, 3, 1), new DateTime(2024, 3, 10));
            var interval = viewModel.Parameter;

            // The end date is typed in the "dd.MM.yyyy." form, and the assertions check that it
            // reaches interval.EndDate.
            viewModel.EndDateString = "15.03.2024.";
            viewModel.DatePickerAcceptCancelCommand.Execute();
            viewModel.AcceptCommand.Execute();

            Assert.Equal(1, _closeCount);
            // Same, not Equal: the dialog hands back the object it was given, edited in place.
            Assert.Same(interval, _result.GetValue<DateInterval>("Parameter"));
            Assert.Equal(new DateTime(2024, 3, 15), interval.EndDate);
            Assert.Empty(viewModel.ValidationErrors);
        }

        [Fact]
        public void InvalidIntervalKeepsTheDialogOpenWithItsErrors()
        {
            // 10 March to 1 March, so the end is before the start and the error is keyed to the
            // end date.
            var endBeforeStart = Open(new DateTime(2024, 3, 10), new DateTime(2024, 3, 1));
            endBeforeStart.AcceptCommand.Execute();

            Assert.Equal(0, _closeCount);
            Assert.Equal("Datum je manji od početnog", endBeforeStart.ValidationErrors["Parameter_EndDate"]);
            Assert.True(endBeforeStart.HasEndDateError);

            // December 2023 to January 2024 is in order but spans two years, so this error is
            // keyed to the start date; the count stays 0 because neither view model closed.
            var differentYears = Open(new DateTime(2023, 12, 15), new DateTime(2024, 1, 10));
            differentYears.AcceptCommand.Execute();

            Assert.Equal(0, _closeCount);
            Assert.Equal("Početni i završni datum moraju biti u istoj godini", differentYears.ValidationErrors["Parameter_StartDate"]);
            Assert.True(differentYears.HasStartDateError);

            // Focusing the field clears its error.
            differentYears.ClearValidationErrorsCommand.Execute("Parameter_StartDate");
            Assert.False(differentYears.HasStartDateError);
        }

        [Fact]
        public void ANumberTheValidatorRefusesKeepsTheNumberDialogOpenWhenItIsNotCleared()
        {
            var viewModel = new NumberInputAndroidDialogViewModel();
            viewModel.RequestClose += parameters => _closeCount++;
            // The validator refuses every input, so checking "0" must neither close the dialog nor
            // clear the value.
            viewModel.OnDialogOpened(new DialogParameters { { "Parameter", new NumberInput { StringValue = "0", ValidateInputCommand = _ => false } } });

            viewModel.CheckInputCommand.Execute();

            Assert.Equal(0, _closeCount);
            Assert.Equal("0", viewModel.Parameter.StringValue);
        }

        [Fact]
        public void CancellingReturnsNoParameter()
        {
            var viewModel = Open(new DateTime(2024, 3, 1), new DateTime(2024, 3, 10));

            // A cancel still raises RequestClose once, but with no "Parameter" entry.
            viewModel.CancelDialog();

            Assert.Equal(1, _closeCount);
            Assert.False(_result.ContainsKey("Parameter"));
        }

        [Fact]
        public void EnterSubmitsAndEscCancelsOnlyWhileTheDialogIsActive()
        {
            var keyDown = _eventAggregator.GetEvent<WindowsKeyDownEvent>();
            var viewModel = Open(new DateTime(2024, 3, 1), new DateTime(2024, 3, 10));

            // Enter acts like accepting, so the first close carries the interval; Escape then acts
            // like cancelling, which takes the total to 2.
            keyDown.Publish(VirtualKey.Enter);
            Assert.Equal(1, _closeCount);
            Assert.Same(viewModel.Parameter, _result.GetValue<DateInterval>("Parameter"));

            keyDown.Publish(VirtualKey.Escape);
            Assert.Equal(2, _closeCount);
            Assert.False(_result.ContainsKey("Parameter"));

            // Closed, it hears no more keys.
            viewModel.OnDialogClosed();
            // After OnDialogClosed the count stays at 2, so the view model no longer handles keys.
            keyDown.Publish(VirtualKey.Enter);
            Assert.Equal(2, _closeCount);
        }
    }
}
