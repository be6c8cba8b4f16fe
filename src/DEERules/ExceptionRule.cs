// DEE action ExceptionRule: always throws, to test how a failing action is handled.
throw new Exception("ExceptionRule: this action always throws");
