using Daldavex.Player.Application.Services.Infrastructure.Tasks;

using Mediator;

using System.Windows.Threading;

namespace Daldavex.Player.Infrastructure.SeedWork;

/// <summary>
/// Classe base para implementação de tarefas baseadas em temporização.
/// Utiliza <see cref="DispatcherTimer"/> como engrenagem.
/// </summary>
internal abstract class BaseTimerTask : IBaseTimerTask
{
    public IMediator Mediator { get; }

    private readonly DispatcherTimer _dispatcherTimer = new();

    /// <summary>
    /// Método chamado, de forma assíncrona, apenas uma vez, durante a inicialização da tarefa.
    /// </summary>
    /// <returns></returns>
    public abstract Task InitializeAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Execução da tarefa. Este método é chamado no tick do timer.
    /// </summary>
    /// <returns></returns>
    public abstract Task Execute(CancellationToken cancellationToken = default);

    /// <param name="mediator"></param>
    protected BaseTimerTask(IMediator mediator)
    {
        Mediator = mediator;
        // The tick handler awaits Execute, but any exception it throws escapes on the dispatcher
        // thread, and a tick can start while an earlier Execute is still pending.
        _dispatcherTimer.Tick += async (_, _) => await Execute();
    }

    /// <summary>
    /// Início da execução.
    /// </summary>
    public virtual void Start()
    {
        // Calling Start or Stop a second time has no effect, so callers do not need to track the
        // state.
        if (!_dispatcherTimer.IsEnabled)
            _dispatcherTimer.Start();
    }

    /// <summary>
    /// Parada da execução.
    /// </summary>
    public virtual void Stop()
    {
        if (_dispatcherTimer.IsEnabled)
            _dispatcherTimer.Stop();
    }

    public virtual TimeSpan Interval
    {
        get => _dispatcherTimer.Interval;
        set
        {
            // Zero or negative intervals are ignored and the previous interval is kept, because a
            // zero interval would make the timer tick as fast as the dispatcher allows.
            if (value.TotalSeconds > 0)
                _dispatcherTimer.Interval = value;
        }
    }
}
