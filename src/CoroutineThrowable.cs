/*
 * Runs a wrapped enumerator step by step and catches any exception thrown by MoveNext. The
 * exception is stored in CoroutineException and the iteration ends, instead of the exception
 * reaching the coroutine scheduler.
 */
using System;
using System.Collections;

public class CoroutineThrowable
{
    public Exception CoroutineException { get; private set; }

    private IEnumerator m_enumerator;

    public CoroutineThrowable(IEnumerator source_enumerator)
    {
        m_enumerator = source_enumerator;
    }

    public IEnumerator coroutine()
    {
        if (m_enumerator == null)
        {
            yield break;
        }

        while (true)
        {
            // C# does not allow a yield return inside a try that has a catch, so only MoveNext is
            // guarded here and the yield follows the try.
            try
            {
                if (!m_enumerator.MoveNext())
                {
                    break;
                }
            }
            catch (Exception e)
            {
                CoroutineException = e;
            }

            if (CoroutineException != null)
            {
                yield break;
            }

            // Each value the wrapped enumerator yields is passed through unchanged to the runner.
            yield return m_enumerator.Current;
        }
    }
}
