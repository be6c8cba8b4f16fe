// DEE action NameGeneratorNoInputRule: takes no input and gives a new unique name as "Name".
Dictionary<string, object> Output = new Dictionary<string, object>();
Output["Name"] = string.Format("Name_{0:yyyyMMddHHmmssfff}_{1}", DateTime.Now, Guid.NewGuid().ToString("N"));
return Output;
